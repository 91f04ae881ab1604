using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using WELRODEX.Data.Lib;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// A grouping is a list of groups that contain commands
    /// </summary>
    [Table("Grouping")]
    public class Grouping
    {
        [Column("GroupingId"),PrimaryKey]
        public Guid Id { get; set; }

        [Column("GroupingTitle")]
        public string Title { get; set; }

        [Column("GroupingHideUngroupedItems")]
        public bool HideUngroupedItems { get; set; }
        /// <summary>
        /// Gets the groups whose parent is this grouping, sorted by their order
        /// </summary>
        public async Task<List<Group>> GetGroupsAsync()
        {

            var groups = await GroupLib.GetChildrenByParentIdAsync(this.Id);

            groups.Sort((Group x, Group y) => { return x.Order.CompareTo(y.Order); });

            return groups;
        }

    }
}
