/*
 * Reads reminder lists and their items through the shared async connection in DataAccessAsync; a
 * missing list id yields the default, null.
 */
using WELRODEX.Data.Models;

using System;
using System.Threading.Tasks;
using SQLite;
using System.Collections.Generic;

namespace WELRODEX.Data.Lib {

  public static class ReminderListLib {

    public static async Task<ReminderList> GetReminderListAsync(Guid id) {
      return await DataAccessAsync.Instance.Table<ReminderList>().Where(x => x.ReminderListId == id).FirstOrDefaultAsync();
    }

    public static async Task<List<ReminderListItem>> GetAllReminderListItemsForReminderListAsync(ReminderList reminderList) {
      // Only the list's ReminderListId is read, so the argument must be non-null.
      return await DataAccessAsync.Instance.Table<ReminderListItem>().Where(x => x.ReminderListId == reminderList.ReminderListId).ToListAsync();
    }

  }
}
