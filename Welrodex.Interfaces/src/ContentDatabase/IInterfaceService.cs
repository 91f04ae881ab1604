using Welrodex.Models.ContentDatabase;
using System;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    /// <summary>
    /// Gets information about interfaces and their corresponding parameter collections.
    /// </summary>
    public interface IInterfaceService
    {
        Task<Interface> GetCourseAsync(Guid interfaceId);
    }
}
