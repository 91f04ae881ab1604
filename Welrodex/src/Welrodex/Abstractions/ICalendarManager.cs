/*
 * Contract for a platform calendar service. It covers asking for calendar access before acting,
 * finding, creating and deleting a calendar by title, turning reminder list items into native
 * reminders within a date period, and listing a calendar's reminders. It also opens native add and
 * edit event screens whose outcome is reported through save, cancel and delete callbacks.
 */
using System;
using System.Collections.Generic;
using WELRODEX.Data.Models;

namespace WELRODEX.Abstractions
{
    public interface ICalendarManager
    {
        void RequestAccessAndDoAction(Action onSuccess);
        void LoadCalendar();
        bool CalendarExistsWithTitle(string title);
        bool CreateNativeReminderFromReminderListItem(DateTime periodStartDate, DateTime periodEndDate, string calendarTitle, ReminderListItem reminderListItem);
        List<Reminder> GetAllRemindersForCalendarWithTitle(string calendarTitle);
        void DeleteNativeCalendarWithTitle(string calendarTitle);
        string GetReminderDisplayJson();

        bool InitiateCalendarWithTitle(string calendarTitle);

        void OpenAddEventControllerForTimestamp(string timestamp, Action onSave, Action onCancel);
        void OpenEditEventControllerForReminder(Reminder reminder, Action onSave, Action onCancel, Action onDelete);
        void DeleteEventForReminder(Reminder reminder, Action onDelete);

        void AddCourseDueDateReminderForDateTime(DateTime dateTime);
    }
}
