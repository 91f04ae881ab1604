/*
 * Saves, deletes and looks up Reminder rows by ReminderId, by owning UserId or by
 * ReminderNativeId. Synchronous methods hold DataAccess.Instance.locker around each database call;
 * the async ones use DataAccessAsync.Instance directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
	public static class ReminderLib
	{

        public static Guid AddReminder(Reminder reminder)
        {

			lock (DataAccess.Instance.locker)
            {
                Guid gdID = reminder.ReminderId;

                // An empty id means the reminder is new: it gets a fresh Guid before Insert, and
                // that id is returned so the caller can keep it.
                if (gdID.Equals(Guid.Empty))
                {
                    // Need to create one first 
                    reminder.ReminderId = Guid.NewGuid();
                    DataAccess.Instance.Insert(reminder);
                }
                else
                {
                    DataAccess.Instance.Update(reminder);
                }
                gdID = reminder.ReminderId;
                return gdID;
            }
		}

		public static void DeleteReminder(Reminder reminder)
		{
			lock (DataAccess.Instance.locker)
			{
				DataAccess.Instance.Delete(reminder);
    		}
		}

        public static Reminder GetReminder(Guid gdReminderId)
        {
            lock (DataAccess.Instance.locker)
            {
                // Returns null when no reminder has that id.
                return DataAccess.Instance.Table<Reminder>().Where(x => x.ReminderId == gdReminderId).FirstOrDefault();
            }
        }

        public static async Task<Reminder> GetReminderAsync(Guid gdReminderId)
        {
            return await DataAccessAsync.Instance.Table<Reminder>().Where(x => x.ReminderId == gdReminderId).FirstOrDefaultAsync();
        }

		public static async Task<List<Reminder>> GetRemindersByUserIdAsync(Guid UserId)
		{
			// UserId is bound as a parameter; a user with no reminders gives an empty list.
			return await DataAccessAsync.Instance.QueryAsync<Reminder>("SELECT r.* FROM Reminder r WHERE r.UserId = ? ", UserId);
		}

		public static List<Reminder> GetRemindersByUserId(Guid UserId)
		{
			lock (DataAccess.Instance.locker)
			{
				return DataAccess.Instance.Query<Reminder>("SELECT r.* FROM Reminder r WHERE r.UserId = ? ", UserId).ToList(); 
			}
		}

        public static Reminder GetReminderByNativeId(string nativeId)
        {
			lock (DataAccess.Instance.locker)
			{
            	// Finds a reminder by its ReminderNativeId string; returns null when none matches,
            	// and the first match when several share it.
            	return DataAccess.Instance.Table<Reminder>().Where(x => x.ReminderNativeId == nativeId).FirstOrDefault();
			}
        }

	}
}
