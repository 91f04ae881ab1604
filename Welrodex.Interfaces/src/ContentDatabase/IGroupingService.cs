/*
 * Declares asynchronous reads of Grouping records, either one by its Guid or as a list.
 */
using Welrodex.Models.ContentDatabase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IGroupingService
    {
        Task<Grouping> GetGroupingByIdAsync(Guid groupingId);

        Task<List<Grouping>> GetGroupingAsListAsync();
    }
}
