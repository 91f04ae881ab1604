/*
 * Declares asynchronous tutorial reads for a Content item or for a named framework functionality
 * string, plus an update of a Tutorial.
 */
using System;
using System.Threading.Tasks;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface ITutorialService
    {
        Task<Tutorial> GetTutorialForContentAsync(Content content);

        Task<Tutorial> GetTutorialForFrameworkFunctionalityAsync(String targetFunctionality);

        Task UpdateTutorialAsync(Tutorial tutorial);
    }
}
