/*
 * Reads ReminderListItem rows, one by id or all at once, each under DataAccess.Instance.locker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
	public static class ReminderListItemLib
	{

		public static ReminderListItem GetReminderListItem(Guid id)
		{
			lock (DataAccess.Instance.locker)
			{
				// Returns null when no item has that id.
				return DataAccess.Instance.Table<ReminderListItem>().Where(x => x.ReminderListItemId == id).FirstOrDefault();
			}
		}

		public static List<ReminderListItem> GetAllReminderListItems()
		{
			lock (DataAccess.Instance.locker)
			{
				// Loads the whole table into a new list.
				return DataAccess.Instance.Table<ReminderListItem>().ToList().Select(i => i).ToList();
			}
		}

	}
}
