/*
 * Defines a named reminder list and its items as SQLite rows. Each item points to its list through
 * ReminderListId, and ReminderListLib fetches a list's items.
 */
using System;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;
using WELRODEX.Data.Lib;

namespace WELRODEX.Data.Models
{
    public class ReminderList {

        public ReminderList()
        {
            ReminderListId = Guid.Empty;
        }

        [SQLite.PrimaryKey]
        public Guid ReminderListId { get; set; }
        public string ReminderListTitle { get; set; }
        /// <summary>
        /// Time spans and start times are kept as strings; this class never parses them.
        /// </summary>
        public string ReminderListEndTimeSpan { get; set; }

        public async Task<List<ReminderListItem>> GetAllReminderListItemsAsync()
        {
            return await ReminderListLib.GetAllReminderListItemsForReminderListAsync (this);
        }
    }

    /// <summary>
    /// A single entry in a ReminderList, with timing and repeat settings stored as columns.
    /// </summary>
    public class ReminderListItem
    {
        public ReminderListItem()
        {
            ReminderListItemId = Guid.Empty;
        }
        [SQLite.PrimaryKey]
        public Guid ReminderListItemId { get; set; }
        public string ReminderListItemTitle { get; set; }
        public string ReminderListItemDescription { get; set; }
        public string ReminderListItemStartTimeSpan { get; set; }
        public string ReminderListItemEndTimeSpan { get; set; }
        public string ReminderListItemStartTime { get; set; }
        public string ReminderListItemFrequency { get; set; }
        public int ReminderListItemInterval { get; set; }
        /// <summary>
        /// Links the item to the ReminderListId of the list that owns it.
        /// </summary>
        public Guid ReminderListId { get; set; }
    }
}
