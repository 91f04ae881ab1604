/*
 * Finds tutorials by their target string and saves changes to them; a content item's tutorial is
 * the one whose target is that content's id as text.
 */
using WELRODEX.Data.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace WELRODEX.Data.Lib
{
    public static class TutorialLib
    {
        public static async Task<Tutorial> GetTutorialForContentAsync(Content content)
        {
            return await GetTutorialForFrameworkFunctionalityAsync(content.ContentId.ToString());
        }

        public static async Task<Tutorial> GetTutorialForFrameworkFunctionalityAsync(string targetFunctionality)
        {
            // Only the first match is returned, or null if none matches.
            return await DataAccessAsync.Instance.Table<Tutorial>().Where(x => x.TutorialTarget == targetFunctionality).FirstOrDefaultAsync();
        }

        public static async Task UpdateTutorialAsync(Tutorial tutorial)
        {
            await DataAccessAsync.Instance.UpdateAsync(tutorial);
        }

    }
}
