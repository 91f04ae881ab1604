using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Services.ContentDatabase;

/// <summary>
/// Retrieves and updates tutorials from the content database
/// </summary>
public class TutorialService : ITutorialService
{
    #region Private Variables

    private IContentDatabaseAccessService _contentDatabaseAccessService;

    #endregion

    #region Constructors

    public TutorialService(IContentDatabaseAccessService contentDatabaseAccessService)
    {
        _contentDatabaseAccessService = contentDatabaseAccessService;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Gets a tutorial for a specific piece of content.
    /// </summary>
    public async Task<Tutorial?> GetTutorialForContentAsync(Content content)
    {
        return await GetTutorialForFrameworkFunctionalityAsync(content.ContentId.ToString());
    }

    /// <summary>
    /// Gets a tutorial for a specific framework functionality or other target
    /// </summary>
    public async Task<Tutorial?> GetTutorialForFrameworkFunctionalityAsync(string targetFunctionality)
    {
        SQLite.SQLiteAsyncConnection? db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return null;
        }

        return await db.Table<Tutorial>().Where(t => t.TutorialTarget == targetFunctionality)
            .FirstOrDefaultAsync();
    }

    /// <summary>
    /// Updates the tutorial in the database
    /// </summary>
    public async Task UpdateTutorialAsync(Tutorial tutorial)
    {
        SQLite.SQLiteAsyncConnection? db = await _contentDatabaseAccessService.GetAsyncConnection();
        
        if (db == null)
        {
            return;
        }

        await db.UpdateAsync(tutorial);
    }
    #endregion
}
