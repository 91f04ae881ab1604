using Welrodex.Models.ContentDatabase;
using System;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    /// <summary>
    /// Handles Commands. 
    /// Examples: email, pdf, open directory, etc...
    /// </summary>
    public interface ICommandService
    {
        Command GetCommandById(Guid commandId);
        Task<Command> GetCommandByIdAsync(Guid commandId);
    
        /// <summary>
        /// Gets a command by the command action object.
        /// </summary>
        /// <param name="commandAction">Command.Name</param>
        /// <returns></returns>
        Task<Command> GetCommandByCommandActionAsync(string commandAction);
    }
}
