// Reads the groupings by which downloadable configurations are shown.
using System;
using System.Threading.Tasks;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
    public static class GroupingLib
    {
        public static async Task<Grouping> GetGroupingByIdAsync(Guid groupingId)
        {
            return await DataAccessAsync.Instance.Table<Grouping>().Where(x => x.Id == groupingId).FirstOrDefaultAsync();
        }
    }
}
