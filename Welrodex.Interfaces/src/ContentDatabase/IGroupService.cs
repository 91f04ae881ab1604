using Welrodex.Models.ContentDatabase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    /// <summary>
    /// Gets information about interfaces and their corresponding parameter collections.
    /// </summary>
    public interface IGroupService
    {
        Task<Group> GetGroupByIdAsync(Guid groupId);
        Task<List<Group>> GetChildrenByParentIdAsync(Guid parentId);
    }
}
