/*
 * Looks up command records in the content database, either by id or by their action string. Each
 * lookup takes the shared connection from the database access service and returns null when there
 * is no connection or no row matches. Synchronous and async variants exist for the id lookup.
 */
using Welrodex.Interfaces.ContentDatabase;

namespace Welrodex.Services.ContentDatabase;

public class CommandService : ICommandService
{
    #region Injected Accessors

    /// <summary>
    /// The Database Access Service.
    /// </summary>
    private IContentDatabaseAccessService _contentDatabaseAccessService;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="contentDatabaseAccessService">The Database Access Service.</param>
    public CommandService(IContentDatabaseAccessService contentDatabaseAccessService)
    {
        _contentDatabaseAccessService = contentDatabaseAccessService;
    }

    #endregion

    /// <summary>
    /// Get a command object by Id.
    /// </summary>
    /// <param name="commandId">A Command Id.</param>
    /// <returns>Command.</returns>
    public Models.ContentDatabase.Command? GetCommandById(Guid commandId)
    {
        var connection = _contentDatabaseAccessService.GetConnection();
        // The null-conditional turns a missing connection into a null result instead of an
        // exception, so callers see it as a missing command.
        var command = connection?.Table<Models.ContentDatabase.Command>()
            .FirstOrDefault(x => x.CommandId == commandId);
        return command;
    }
    public async Task<Models.ContentDatabase.Command?> GetCommandByIdAsync(Guid commandId)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
        {
            return null;
        }
        return await connection.Table<Models.ContentDatabase.Command>()
            .FirstOrDefaultAsync(x => x.CommandId == commandId);
    }
    public async Task<Models.ContentDatabase.Command?> GetCommandByCommandActionAsync(string commandAction)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection is null)
        {
            return null;
        }
        // No ordering is applied, so if several commands share an action, which row comes back is
        // whichever SQLite yields first.
        return await connection.Table<Models.ContentDatabase.Command>()
            .FirstOrDefaultAsync(x => x.CommandAction == commandAction);
    }
}
