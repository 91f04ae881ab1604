/*
 * Bridges the shared reminder model to the Android calendar provider. It creates or finds one
 * local calendar for the app, reads that calendar's events back as Reminder records, inserts
 * recurring events, deletes events, and opens the system calendar's insert screen. The static
 * calendarId holds the provider ID of that calendar. CalendarExistsWithTitle sets it, or resets it
 * to -1, and the event queries, inserts and updates here filter or stamp rows with it, so a lookup
 * or InitiateCalendarWithTitle must run before them. Reads go through ReminderFromEventCursorRow,
 * which also saves each row into the local store, so every read doubles as a sync. Provider calls
 * use MainActivity.Instance's ContentResolver, and the calendar screens are started for a result
 * on that activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.Content;
using Android.Database;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Widget;
using Android.Views;

using static Android.Provider.CalendarContract;


using XLabs.Platform.Device;
using WELRODEX.Abstractions;
using WELRODEX.Utilities;
using System.Collections;
using Xamarin.Forms;
using WELRODEX.Data.Models;
using WELRODEX.Settings;
using Plugin.CurrentActivity;
using WELRODEX.Data.Lib;
using Java.Security;
using Uri = Android.Net.Uri;

namespace WELRODEX.Droid {
    // The App simply require permissions WRITE_CALENDAR
    // The Calendar permissions are organised in 4 types of Provider : Calendars, Events, Instances, Reminders
    // This code use : Calendars, Events, Instances.
    // To watch Intents used, see : developer.android.com/guide/components/intents-common

    public class CalendarManager : ICalendarManager {
        /// <summary>
        /// Request code passed to StartActivityForResult when the insert screen opens. Android
        /// returns it with the activity result, so the insert flow can be told apart from the edit
        /// flow that uses the next code.
        /// </summary>
        public static readonly int REMINDER_INSERT_ACTIVITY_REQUEST_ID = 64;
        public static readonly int REMINDER_EDIT_ACTIVITY_REQUEST_ID = 65;

		/// <summary>
		/// Log tag for every message in this class; it equals the class name.
		/// </summary>
		public static readonly string LOG_CAT = typeof(CalendarManager).Name;


        // Calendar properties

        public static long calendarId = -1;
		/// <summary>
		/// Account name that, with account type LOCAL, owns the app's calendar. The sync-adapter
		/// URIs used for calendar and event inserts repeat this name and type, so they must stay in
		/// step with the values written at creation.
		/// </summary>
		public static readonly string CALENDAR_ACCOUNT_NAME = "Harbor"; 
		public static readonly string CALENDAR_OWNER_NAME = "Lighthouse";

        /// <summary>
        /// Evaluated on every read, so it always follows WelrodexShared.AppName.
        /// </summary>
        public static string CALENDAR_DISLAY_NAME {
            get {
                return WelrodexShared.AppName;
            }
        }
        /// <summary>
        /// Appends " Reminder" to the display name, so an app name X gives "X Reminder". It is
        /// written as the calendar's Name column on creation and used as the prefilled title in
        /// both calendar screens.
        /// </summary>
        public static string CALENDAR_NAME {
            get {
                return CALENDAR_DISLAY_NAME + " Reminder";
            }
        }

        // Projection array. Creating indices for this array instead of doing
        // dynamic lookups improves performance.
        public static readonly int PROJECTION_CALENDAR_ID_INDEX = 0;
        public static readonly int PROJECTION_CALENDAR_DISPLAY_NAME_INDEX = 1;
        public static readonly int PROJECTION_CALENDAR_ACCOUNT_NAME_INDEX = 2;
        public static readonly int PROJECTION_CALENDAR_OWNER_ACCOUNT_INDEX = 3;

        public static readonly Android.Net.Uri calendarsUri = CalendarContract.Calendars.ContentUri;

        /// <summary>
        /// The column order here fixes the PROJECTION_CALENDAR_*_INDEX values above: Id 0, display
        /// name 1, account 2, owner 3. Reordering one without the other makes
        /// CalendarExistsWithTitle read the wrong columns.
        /// </summary>
        public static readonly string[] calendarsQueryProjection =
        new string[]{ Android.Provider.CalendarContract.Calendars.InterfaceConsts.Id,
                  Android.Provider.CalendarContract.Calendars.InterfaceConsts.CalendarDisplayName,
                  Android.Provider.CalendarContract.Calendars.InterfaceConsts.AccountName,
                  Android.Provider.CalendarContract.Calendars.InterfaceConsts.OwnerAccount };

        // COLOR
        // We are 0x387BBe 
        public static readonly string CALENDAR_COLOR = "#387BBE";
        /// <summary>
        /// Decimal form of the same 0x387BBE value. It is written into the CalendarColor column
        /// when the calendar is created.
        /// </summary>
        public static readonly long CALENDAR_COLOR_LONG = 3701694;

        // Projection array. Creating indices for this array instead of doing
        // dynamic lookups improves performance.
        public static readonly int PROJECTION_EVENT_ID_INDEX = 0;
        public static readonly int PROJECTION_EVENT_CALENDAR_ID_INDEX = 1;
        // DTSTART Calendars Columns
        public static readonly int PROJECTION_EVENT_START_INDEX = 2;
        public static readonly int PROJECTION_EVENT_END_INDEX = 3;
        public static readonly int PROJECTION_EVENT_TITLE_INDEX = 4;
        public static readonly int PROJECTION_EVENT_DESCRIPTION_INDEX = 5;
        public static readonly int PROJECTION_EVENT_TIMEZONE_INDEX = 6;
        public static readonly int PROJECTION_EVENT_ALLDAY_INDEX = 7;
        public static readonly int PROJECTION_EVENT_REPEAT_RULE_INDEX = 8;

        public static readonly Android.Net.Uri eventsUri = Android.Provider.CalendarContract.Events.ContentUri;

        /// <summary>
        /// The column order fixes the PROJECTION_EVENT_*_INDEX constants, from Id at 0 through
        /// Rrule at 8. GetAllAppEvents, ReminderFromEventCursorRow and the edit screen read cursors
        /// built from this array by those positions, so both must change together.
        /// </summary>
        public static readonly string[] eventsQueryProjection =
        new string[]{ Android.Provider.CalendarContract.Events.InterfaceConsts.Id, // For namespace differenciation
                  Android.Provider.CalendarContract.Events.InterfaceConsts.CalendarId,
                  // DTSTART
				  Android.Provider.CalendarContract.Events.InterfaceConsts.Dtstart,
                  Android.Provider.CalendarContract.Events.InterfaceConsts.Dtend,
                  Android.Provider.CalendarContract.Events.InterfaceConsts.Title,
                  Android.Provider.CalendarContract.Events.InterfaceConsts.Description,
                  Android.Provider.CalendarContract.Events.InterfaceConsts.CalendarTimeZone,
                  Android.Provider.CalendarContract.Events.InterfaceConsts.AllDay,
                  Android.Provider.CalendarContract.Events.InterfaceConsts.Rrule };

        // Projection array. Creating indices for this array instead of doing
        // dynamic lookups improves performance.
        public static readonly int PROJECTION_INSTANCE_ID_INDEX = 0;
        public static readonly int PROJECTION_INSTANCE_CALENDAR_ID_INDEX = 1;
        // DTSTART Instances Columns
        public static readonly int PROJECTION_INSTANCE_BEGIN_INDEX = 2;
        public static readonly int PROJECTION_INSTANCE_END_INDEX = 3;
        public static readonly int PROJECTION_INSTANCE_TITLE_INDEX = 4;
        public static readonly int PROJECTION_INSTANCE_DESCRIPTION_INDEX = 5;
        public static readonly int PROJECTION_INSTANCE_TIMEZONE_INDEX = 6;
        public static readonly int PROJECTION_INSTANCE_ALLDAY_INDEX = 7;
        public static readonly int PROJECTION_INSTANCE_REPEAT_RULE_INDEX = 8;
        public static readonly int PROJECTION_INSTANCE_EVENT_ID_INDEX = 9;


        public static readonly Android.Net.Uri instancesUri = CalendarContract.Instances.ContentUri;

        /// <summary>
        /// Same layout as the events projection for positions 0 to 8, except that Begin and End of
        /// each occurrence sit at 2 and 3. The owning event ID is appended at 9.
        /// </summary>
        public static readonly string[] instancesQueryProjection =
        new string[]{ Android.Provider.CalendarContract.Instances.InterfaceConsts.Id, // For namespace differenciation
                  Android.Provider.CalendarContract.Instances.InterfaceConsts.CalendarId,
                  // DTSTART
				  Android.Provider.CalendarContract.Instances.Begin,
                  Android.Provider.CalendarContract.Instances.End,
                  Android.Provider.CalendarContract.Instances.InterfaceConsts.Title,
                  Android.Provider.CalendarContract.Instances.InterfaceConsts.Description,
                  Android.Provider.CalendarContract.Instances.InterfaceConsts.CalendarTimeZone,
                  Events.InterfaceConsts.AllDay,
                  Events.InterfaceConsts.Rrule,
                  Android.Provider.CalendarContract.Instances.EventId };



		// STATIC METHODS
        public static bool ResetCalendarEventRecord(long eventId) {
            bool result = false;
            // Only calendar_id is written, so the update moves the event with this ID into
            // whichever calendar calendarId currently holds; other columns are untouched.
            ContentValues values = new ContentValues();
            values.Put(Events.InterfaceConsts.CalendarId, calendarId);

            Uri updateUri = CalendarContract.Events.ContentUri;
            // BuildUpon().Build() yields an equivalent URI without sync-adapter parameters, so
            // this is an ordinary app update rather than an adapter write.
            updateUri = updateUri.BuildUpon().Build();
            string selection = Events.InterfaceConsts.Id + "= ?";
            string[] selectionArgs = new string[] { eventId.ToString() };
            int rows = MainActivity.Instance.ContentResolver.Update(updateUri, values, selection, selectionArgs);
            // True when at least one row matched and was updated. An unknown ID updates 0 rows and
            // returns false.
            if (rows >= 1) {
                // Deleted
                result = true;
            }

            return result;
        }
        
        public static void DeleteCalendarWithTitle(string calendarTitle) {
			// Called only for its side effect. It sets calendarId to the ID of the first calendar
			// with this display name, or to -1 when none exists, and the delete below then targets
			// that ID.
			new CalendarManager().CalendarExistsWithTitle(calendarTitle);
            string selection = Calendars.InterfaceConsts.Id + "= ?";
            string[] selectionArgs = new string[] { calendarId.ToString() };
            MainActivity.Instance.ContentResolver.Delete(calendarsUri, selection, selectionArgs);
        }

        public static bool RemoveReminder(WELRODEX.Data.Models.Reminder theReminder) {
            Android.Util.Log.Info(LOG_CAT, "RemoveReminder() : ENTERED");
            bool removed = false;
            var uriDEL = Android.Provider.CalendarContract.Events.ContentUri;
            uriDEL = uriDEL.BuildUpon().Build();

            string selectionDEL = Events.InterfaceConsts.Id + "= ?";
            // ReminderNativeId holds the provider event _id as a decimal string, as
            // ReminderFromEventCursorRow writes it. It is bound as the only selection argument.
            string[] selectionArgsDEL = new string[] { theReminder.ReminderNativeId };
            // DELETE EVENT
            int rowsDEL = MainActivity.Instance.ContentResolver.Delete(uriDEL, selectionDEL, selectionArgsDEL);
            // Without the sync-adapter parameter the provider may only flag the row as deleted;
            // such rows are hidden by the deleted != 1 filter in GetAllAppEvents. Either way, a
            // nonzero count returns true.
            if (rowsDEL >= 1) {
                // Deleted
                removed = true;
            }
            return removed;
        }

		public static Data.Models.Reminder GetAppEventForNativeId(long id) {
            Android.Util.Log.Info(LOG_CAT, "GetAppEventForNativeId() : ENTERED");
            // Event : Get and Display all Reminders, ours and others
            // Here "calID" is the CalendarProvider calendar ID!!
            Data.Models.Reminder result = null;
            // Both conditions apply, so a matching _id that belongs to another calendar returns no
            // row; only the app's own events come back.
            String selection = "calendar_id = ? AND _id = ? ";
            String[] selectionArgs =
            new string[]{ calendarId.ToString(),
                    id.ToString() };
            using (ICursor eventsCursor = MainActivity.Instance.ContentResolver.Query(eventsUri, eventsQueryProjection, selection, selectionArgs, null)) {

                // Only the first row is mapped, and mapping also saves it to the local store. With
                // no row, the result stays null.
                if (eventsCursor.MoveToNext()) {
                    result = ReminderFromEventCursorRow(eventsCursor);
                }

                eventsCursor.Close();
            }
            return result;

        }
        public static ICursor GetEventRowCursorForNativeId(long id) {
            Android.Util.Log.Info(LOG_CAT, "GetEventRowCursorForNativeId() : ENTERED");
            // Event : Get and Display all Reminders, ours and others
            // Here "calID" is the CalendarProvider calendar ID!!
            ICursor result = null;
            String selection = "calendar_id = ? AND _id = ?";
            String[] selectionArgs =
            new string[]{ calendarId.ToString(),
                    id.ToString() };

            ICursor eventsCursor = MainActivity.Instance.ContentResolver.Query(eventsUri, eventsQueryProjection, selection, selectionArgs, null);

            // On a hit, the cursor is returned still open and positioned on that row; the caller
            // owns it and must close it. On a miss it is closed here and null is returned.
            if (eventsCursor.MoveToNext()) {
                result = eventsCursor;
            } else {
                eventsCursor.Close();
            }

            return result;

        }


        public static Data.Models.Reminder[] GetAllAppEvents() {
            Android.Util.Log.Info(LOG_CAT, "GetAllAppEvents() : ENTERED");

            Data.Models.Reminder[] reminders = new Data.Models.Reminder[0];
            ArrayList remindersAL = new ArrayList();


            // Event : Get and Display all Reminders, ours and others
            // Here "calID" is the CalendarProvider calendar ID!!
            Java.Util.Calendar now = Java.Util.Calendar.GetInstance(Java.Util.TimeZone.Default);
            // Truncates the current time to the start of today in the default time zone. With Hour
            // (the 12-hour field) and AmPm both set to 0, 15:42:10.500 becomes 00:00:00.000 of the
            // same day.
            now.Set(Java.Util.CalendarField.Hour, 0);
            now.Set(Java.Util.CalendarField.Minute, 0);
            now.Set(Java.Util.CalendarField.Second, 0);
            now.Set(Java.Util.CalendarField.Millisecond, 0);
            now.Set(Java.Util.CalendarField.AmPm, 0);
            long today = now.TimeInMillis;

            // Query for Events
            String selection = "((calendar_id = ?) AND (dtstart >= ?) AND deleted != 1)";
            // Keeps rows in the app's calendar whose dtstart is at or after today's midnight and
            // that are not flagged deleted. A recurring event whose first start lies before today
            // is left out even if it still recurs.
            String[] selectionArgs =
            new string[]{ calendarId.ToString(),
                            today.ToString() };
            // With a single calendar matched, this orders the result by first start time.
            String sortOrder = "calendar_id, dtstart";

            using (ICursor eventsCursor =
            MainActivity.Instance.ContentResolver.Query(eventsUri,
                                                       eventsQueryProjection,
                                                       selection,
                                                       selectionArgs,
                                                       sortOrder)) {


                while (eventsCursor.MoveToNext()) {
                    long calID = 0;
                    long evID = 0;
                    long evStart = 0;
                    long evEnd = 0;
                    String evTitle = null;
                    String evDescription = null;
                    String evTimeZone = null;
                    String evAllDay = null;
                    String evRepeat = null;

                    // Get the fields from the row cursor
                    calID = eventsCursor.GetLong(PROJECTION_EVENT_CALENDAR_ID_INDEX);
                    evID = eventsCursor.GetLong(PROJECTION_EVENT_ID_INDEX);
                    evStart = eventsCursor.GetLong(PROJECTION_EVENT_START_INDEX);
                    evEnd = eventsCursor.GetLong(PROJECTION_EVENT_END_INDEX);
                    evTitle = eventsCursor.GetString(PROJECTION_EVENT_TITLE_INDEX);
                    evDescription = eventsCursor.GetString(PROJECTION_EVENT_DESCRIPTION_INDEX);
                    evTimeZone = eventsCursor.GetString(PROJECTION_EVENT_TIMEZONE_INDEX);
                    evAllDay = eventsCursor.GetString(PROJECTION_EVENT_ALLDAY_INDEX);
                    evRepeat = eventsCursor.GetString(PROJECTION_EVENT_REPEAT_RULE_INDEX);

                    Android.Util.Log.Info(LOG_CAT, "calID=" + calID.ToString() + " eventID=" + evID.ToString() +
                        " start=" + evStart.ToString() + " end=" + evEnd.ToString() +
                        " title=" + evTitle + " desc=" + evDescription + " timezone=" + evTimeZone +
                        " allday=" + evAllDay + " repeat=" + evRepeat);

                    // Repeats the query's calendar filter, so a row from any other calendar is
                    // skipped.
                    if (calID == calendarId) { // just our events
                        // Maps the row and also persists it through AddUpdate.
                        Data.Models.Reminder reminder = ReminderFromEventCursorRow(eventsCursor);

                        remindersAL.Add(reminder);
                    }
                }

                // cursor close
                eventsCursor.Close();
            }

            // Copies the untyped list into a typed array. No matching rows give an empty array,
            // not null.
            reminders = new Data.Models.Reminder[remindersAL.Count];
			remindersAL.CopyTo(reminders);

            return reminders;

        }


		/// <summary>
		/// Expects the cursor to sit on a row laid out by eventsQueryProjection.
		/// </summary>
		public static Data.Models.Reminder ReminderFromEventCursorRow(ICursor cursor) {
            Android.Util.Log.Info(LOG_CAT, "ReminderFromEventCursorRow() : ENTERED");
            Data.Models.Reminder reminder = new Data.Models.Reminder();

            long evId = 0;
            evId = cursor.GetLong(PROJECTION_EVENT_ID_INDEX);

			// Use the stored record if we already manage this event
			Data.Models.Reminder managedReminder = ReminderLib.GetReminderByNativeId( evId.ToString() );
			// Starting from the stored record keeps any fields this method does not overwrite;
			// otherwise a fresh Reminder is filled.
			if (managedReminder != null) {
				reminder = managedReminder;
			}

			// Only start, title, description and the all-day flag are read. The end, time zone and
			// recurrence columns are not carried into the reminder.
			long evStart = cursor.GetLong(PROJECTION_EVENT_START_INDEX);
            string title = cursor.GetString(PROJECTION_EVENT_TITLE_INDEX);
            string description = cursor.GetString(PROJECTION_EVENT_DESCRIPTION_INDEX);
            // The all-day column holds 1 for all-day events; any other value maps to false.
            Boolean allDay = (cursor.GetInt(PROJECTION_EVENT_ALLDAY_INDEX) == 1);

            reminder.ReminderTitle = title;
            reminder.ReminderDescription = description;
            // Stored as the decimal string of the start in milliseconds since the Unix epoch, the
            // unit the provider uses for dtstart.
            reminder.ReminderUtcTimestamp = evStart.ToString();
            reminder.ReminderNativeId = evId.ToString();
            reminder.AllDay = allDay;
            // URL and repeat pattern are reset to empty on every sync, even on a stored record
            // that held values.
            reminder.ReminderUrl = String.Empty;
            reminder.ReminderRepeatPattern = String.Empty;

            // add or update (this function is called to sync with external db changes)
            reminder.AddUpdate();

			return reminder;
        }



        public static List<WELRODEX.Data.Models.Reminder> GetAllRemindersFromAppEvents()
        {
            Android.Util.Log.Info(LOG_CAT, "GetAllRemindersFromAppEvents() : ENTERED");

			List<WELRODEX.Data.Models.Reminder> reminderResults = new List<WELRODEX.Data.Models.Reminder>();

            // Goes through GetAllAppEvents, so each returned event is also saved locally.
            WELRODEX.Data.Models.Reminder[] reminders = GetAllAppEvents();

            // Turn to list
            reminderResults = reminders.ToList();
            return reminderResults;
        }

        public static long GetCalendarEventIdForNewEventAdded()
        {
            // The aggregate MAX(_id), aliased max_id, makes the query return one row holding the
            // highest event ID. No selection restricts it to the app's calendar. The other
            // projected columns play no part in the result.
            String[] event_projection = new string[] { "MAX(_id) as max_id, " + Events.InterfaceConsts.CalendarDisplayName, Events.InterfaceConsts.Dtstart };

            var cursor = MainActivity.Instance.ContentResolver.Query(eventsUri, event_projection, null, null, null);

            // Stays -1 when the query returns no row.
            long eventId = -1;
            if (cursor.MoveToFirst())
            {
                //Collect eventId from Cursor
                eventId = cursor.GetLong(cursor.GetColumnIndex("max_id"));
            }
            cursor.Close();

            return eventId;
        }

        public void RequestAccessAndDoAction(Action onSuccess) {
            // API level 23 and above ask for the calendar permission at run time. Older levels run
            // onSuccess at once, without CheckAndInitiateCalendar.
            if (WelrodexShared.AndroidApi > 22) {

                var nativeOperations = XLabs.Ioc.Resolver.Resolve<INativeOperations>();

                // The request runs asynchronously on the UI thread, so this method returns before
                // onSuccess runs. When permission is denied, neither the calendar setup nor
                // onSuccess runs.
                MainActivity.Instance.RunOnUiThread(async () => {
                    var hasPermission = await Utilities.PermissionsManager.RequestCalendarPermissionAsync();
                    if (hasPermission) {
                        MainActivity.Instance.CheckAndInitiateCalendar();
                        onSuccess();
                    }
                });
            } else {
                // doit
                onSuccess();
            }
        }

        public void LoadCalendar() {
            MainActivity.Instance.CheckAndInitiateCalendar();
        }

        public List<Data.Models.Reminder> GetAllRemindersForCalendarWithTitle(string calendarTitle) {
            // The title argument takes no part. Events come from whichever calendar calendarId
            // holds, and each is also saved locally.
            return GetAllRemindersFromAppEvents();
        }

        public void DeleteNativeCalendarWithTitle(string calendarTitle) {
            DeleteCalendarWithTitle(calendarTitle);
        }

        public bool InitiateCalendarWithTitle(string calendarTitle) {
            Android.Util.Log.Info(LOG_CAT, "InitiateCalendarWithTitle() : ENTERED");
            bool result = false;

            // Name, account and owner come from the constants. Only the display name uses the
            // argument, and it is the column CalendarExistsWithTitle later matches on.
            ContentValues values = new ContentValues();
            values.Put(Calendars.Name, CALENDAR_NAME);
            values.Put(Calendars.InterfaceConsts.CalendarDisplayName, calendarTitle);
            values.Put(Calendars.InterfaceConsts.Visible, true);
            values.Put(Calendars.InterfaceConsts.SyncEvents, 1);

            values.Put(Calendars.InterfaceConsts.AccountName, CALENDAR_ACCOUNT_NAME);
            values.Put(Calendars.InterfaceConsts.AccountType, "LOCAL");
            values.Put(Calendars.InterfaceConsts.CalendarColor, CALENDAR_COLOR_LONG);
            values.Put(Calendars.InterfaceConsts.CalendarAccessLevel, (int)CalendarAccess.AccessOwner);
            values.Put(Calendars.InterfaceConsts.OwnerAccount, CALENDAR_OWNER_NAME);
            // The calendar time zone is UTC, matching the UTC event time zones set on both event
            // inserts here.
            values.Put(Calendars.InterfaceConsts.CalendarTimeZone, "UTC");

            Uri uri = Calendars.ContentUri;
            
            // Only a sync adapter may insert calendars. The URI therefore carries
            // caller_is_syncadapter plus the same account name and type as the values.
            uri = uri.BuildUpon()
            .AppendQueryParameter(CalendarContract.CallerIsSyncadapter, "true")
            .AppendQueryParameter(Calendars.InterfaceConsts.AccountName, CALENDAR_ACCOUNT_NAME) 
            .AppendQueryParameter(Calendars.InterfaceConsts.AccountType, "LOCAL") // CalendarContract.ACCOUNT_TYPE_LOCAL
            .Build();

            Uri calendarUri = MainActivity.Instance.ContentResolver.Insert(uri, values);
            if (calendarUri != null) {
                // Success needs both a returned row URI and a follow-up lookup by display name.
                // That lookup sets calendarId to the new calendar, or to -1.
                if (CalendarExistsWithTitle(calendarTitle)) {
                    result = true;
                    calendarUri.Dispose();
                }

            }

            return result;
        }

        public void AddCourseDueDateReminderForDateTime(DateTime dateTime) {

            // Relabels the input as local time without shifting it. ToUniversalTime then applies
            // the device offset: local 10:00 in a UTC+2 zone becomes 08:00 UTC before the epoch
            // difference is taken.
            dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Local);


            // Milliseconds since the Unix epoch as a double. This selects the double overload of
            // Put for dtstart.
            var timeInMillis = dateTime.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;

            ContentValues values = new ContentValues();
            values.Put(CalendarContract.Events.InterfaceConsts.CalendarId, calendarId);
            values.Put(CalendarContract.Events.InterfaceConsts.Title, ApplicationSettings.CourseTitle + " Course Due Date");
            values.Put(CalendarContract.Events.InterfaceConsts.Dtstart, timeInMillis);
            // For a recurring event the provider takes a duration instead of an end time; here it
            // is one hour.
            values.Put(CalendarContract.Events.InterfaceConsts.Duration, "+P1H");
            values.Put(CalendarContract.Events.InterfaceConsts.AllDay, false);
            values.Put(CalendarContract.Events.InterfaceConsts.EventTimezone, "UTC");
            values.Put(CalendarContract.Events.InterfaceConsts.EventEndTimezone, "UTC");
            // Repeats yearly with no end date, anchored on the given day and time.
            values.Put(Events.InterfaceConsts.Rrule, "FREQ=YEARLY");
            // ADAPTER MODE - PARAMS
            Uri uri = CalendarContract.Events.ContentUri;
            // Inserted as the sync adapter for the app's own account, with the same parameters
            // used when the calendar was created.
            uri = uri.BuildUpon()
            .AppendQueryParameter(CalendarContract.CallerIsSyncadapter, "true")
            .AppendQueryParameter(Calendars.InterfaceConsts.AccountName, CALENDAR_ACCOUNT_NAME)
            .AppendQueryParameter(Calendars.InterfaceConsts.AccountType, "LOCAL")
            .Build();

            Uri eventUri = MainActivity.Instance.ContentResolver.Insert(uri, values); //"adapter" mode params
            if (eventUri != null) {
                // Successfully inserted
                eventUri.Dispose();
            }
            else {
                // A null URI means the provider did not create the row. That is reported by
                // throwing, not by a return value.
                throw new Exception("Error creating due date.");
            }
        }

        public bool CreateNativeReminderFromReminderListItem(DateTime periodStartDate, DateTime periodEndDate, string calendarTitle, WELRODEX.Data.Models.ReminderListItem reminderListItem)
        {
            Android.Util.Log.Info(LOG_CAT, "CreateNativeReminderFromReminderListItem() : ENTERED");

            bool success = false;

            // Start Date and Time
            DateTime newStartDateTime = periodStartDate;
            DateTime newEndDateTime = periodEndDate;
            TimeSpan timeSpan;
            // Start equals the period start plus the item's start span when the span parses. A
            // start date at 00:00 with "09:00" gives 09:00 that day; an empty or unparseable span
            // leaves the period start.
            if (!String.IsNullOrEmpty(reminderListItem.ReminderListItemStartTimeSpan) && TimeSpan.TryParse(reminderListItem.ReminderListItemStartTimeSpan, out timeSpan))
            {
                newStartDateTime = periodStartDate.Add(timeSpan);
            }

            TimeSpan timeSpan2;
            if (!String.IsNullOrEmpty(reminderListItem.ReminderListItemEndTimeSpan) && TimeSpan.TryParse(reminderListItem.ReminderListItemEndTimeSpan, out timeSpan2))
            {
                // The end span is also added to the period start, not to the period end, so
                // "17:00" gives 17:00 on the start day.
                newEndDateTime = periodStartDate.Add(timeSpan2);
            }

            // When that end does not come after the start, the period end is used instead.
            // Examples: an end span of "08:00" against a 09:00 start, or no spans with equal
            // period dates.
            if (DateTime.Compare(newStartDateTime, newEndDateTime) >= 0)
            {
                newEndDateTime = periodEndDate; // ignore endtimespan if its wider than start
            }

            // if time "of day" is overridden
            DateTime newTimeProvided;
            // A parseable start time replaces the hour, minute and second of the start while
            // keeping its date. Milliseconds drop to zero.
            if (!String.IsNullOrEmpty(reminderListItem.ReminderListItemStartTime) &&
                DateTime.TryParse(reminderListItem.ReminderListItemStartTime, out newTimeProvided))
            {
                // override
                newStartDateTime = new DateTime(newStartDateTime.Year, newStartDateTime.Month, newStartDateTime.Day, newTimeProvided.Hour, newTimeProvided.Minute, newTimeProvided.Second);
            }


            newStartDateTime = DateTime.SpecifyKind(newStartDateTime, DateTimeKind.Local);
            // Converted the same way as in AddCourseDueDateReminderForDateTime: read as local
            // time, then turned into UTC milliseconds since the epoch.
            var timeInMillis = newStartDateTime.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;

            newEndDateTime = DateTime.SpecifyKind(newEndDateTime, DateTimeKind.Local);
            // The end serves only as the recurrence's UNTIL date, written as yyyyMMdd of the day
            // after it, so the end day itself lies inside the range. The event's length stays one
            // hour.
            newEndDateTime = newEndDateTime.AddDays(1);
            var endDateStr = newEndDateTime.ToString("yyyyMMdd");


            // EXAMPLE : Freqency : Daily, every day, 7 Times
            //mEvent->set_rrule("FREQ=DAILY;INTERVAL=1;COUNT=7");

            // EXAMPLE : Weekly : every week, on Tuesday and Thurs for a total of 10 total occurences.
            // mEvent->set_rrule("FREQ=WEEKLY;UNTIL=2009-06-30;BYDAY=TU,TH;COUNT=10");
            var RRule = "FREQ=DAILY";
            // Frequency matching ignores case. Empty or unknown values keep the daily default.
            if (!String.IsNullOrEmpty(reminderListItem.ReminderListItemFrequency))
            {
                switch (reminderListItem.ReminderListItemFrequency.ToLower())
                {
                    case "daily":
                        RRule = "FREQ=DAILY";
                        break;
                    case "weekly":
                        RRule = "FREQ=WEEKLY";
                        break;
                    case "monthly":
                        RRule = "FREQ=MONTHLY";
                        break;
                    case "yearly":
                        RRule = "FREQ=YEARLY";
                        break;
                    default:
                        break;
                }

            }

            // The interval is appended as given. Weekly with interval 2 yields
            // FREQ=WEEKLY;INTERVAL=2;UNTIL= followed by the date; an empty interval leaves
            // INTERVAL= with no value.
            RRule = RRule + ";INTERVAL=" + reminderListItem.ReminderListItemInterval + ";UNTIL=" + endDateStr;

            ContentValues values = new ContentValues();
            // The row goes into the app's calendar, so calendarId must already be set.
            values.Put(CalendarContract.Events.InterfaceConsts.CalendarId, calendarId);
            values.Put(CalendarContract.Events.InterfaceConsts.Title, reminderListItem.ReminderListItemTitle);
            values.Put(CalendarContract.Events.InterfaceConsts.Description, reminderListItem.ReminderListItemDescription);
            values.Put(CalendarContract.Events.InterfaceConsts.Dtstart, timeInMillis);
            values.Put(CalendarContract.Events.InterfaceConsts.Duration, "+P1H"); 
            values.Put(CalendarContract.Events.InterfaceConsts.AllDay, false);
            values.Put(CalendarContract.Events.InterfaceConsts.EventTimezone, "UTC");
            values.Put(CalendarContract.Events.InterfaceConsts.EventEndTimezone, "UTC");
            values.Put(Events.InterfaceConsts.Rrule, RRule);
            // ADAPTER MODE - PARAMS
            Uri uri = CalendarContract.Events.ContentUri;
            uri = uri.BuildUpon()
            .AppendQueryParameter(CalendarContract.CallerIsSyncadapter, "true")
            .AppendQueryParameter(Calendars.InterfaceConsts.AccountName, CALENDAR_ACCOUNT_NAME)
            .AppendQueryParameter(Calendars.InterfaceConsts.AccountType, "LOCAL")
            .Build();

            Uri eventUri = MainActivity.Instance.ContentResolver.Insert(uri, values); //"adapter" mode params
            // True only when the provider returned a URI for the new row.
            if (eventUri != null)
            {
                // Successfully inserted
                success = true;
                eventUri.Dispose();
            }

            return success;
        }


        public bool CalendarExistsWithTitle(string calendarTitle) {
            Android.Util.Log.Info(LOG_CAT, "CalendarExistsWithTitle() : ENTERED");
            bool calendarExists = false;
            // Reset first so that a missing calendar leaves -1 rather than an ID from an earlier
            // call.
            calendarId = -1;
            // Calendar : Calendar
            // Note : Opt to query with projection to have a named and typed rowset and avoid column index

            String selection = "(" + Android.Provider.CalendarContract.Calendars.InterfaceConsts.CalendarDisplayName + " = ?)";
            // Matches on display name only. If several calendars share it, the first row returned
            // wins.
            string[] selectionArgs = new string[] { calendarTitle };

            using (ICursor calendarCursor = MainActivity.Instance.ContentResolver.Query(calendarsUri, calendarsQueryProjection, selection, selectionArgs, null)) {
				if (calendarCursor.MoveToNext()) {
					// Get the field values
					long calID = calendarCursor.GetLong(PROJECTION_CALENDAR_ID_INDEX);
					string displayName = calendarCursor.GetString(PROJECTION_CALENDAR_DISPLAY_NAME_INDEX);
					string accountName = calendarCursor.GetString(PROJECTION_CALENDAR_ACCOUNT_NAME_INDEX);
					string ownerName = calendarCursor.GetString(PROJECTION_CALENDAR_OWNER_ACCOUNT_INDEX);
					Android.Util.Log.Info(LOG_CAT, "calID=" + calID.ToString() + ", dispName=" + displayName + ", acctName=" + accountName + ", ownerName=" + ownerName);
					calendarExists = true;
					// This shared static is the calendar ID that the later event work reads.
					calendarId = calID;
				}

				calendarCursor.Close();
			}


            return calendarExists;
        }

        public string GetReminderDisplayJson()
        {
            Android.Util.Log.Info(LOG_CAT, "GetReminderDisplayJson() : ENTERED");
            List<Data.Models.Reminder> reminders;
            // Reading the events also saves each one locally before they are serialized.
            reminders = GetAllRemindersFromAppEvents();
            return WELRODEX.Data.Models.Reminder.GetReminderDisplayJson(reminders);
        }



        public void OpenAddEventControllerForTimestamp(string timestamp, Action onSave, Action onCancel) {
            // Records the current highest event ID on MainActivity before the calendar screen
            // opens, so it reflects the provider state before anything is saved there.
            MainActivity.Instance.lastCalendarEventIdBeforeCalendarActivityCall = GetCalendarEventIdForNewEventAdded();
            ShowNativeCreateReminderControllerForInsert(timestamp);
        }

        public void OpenEditEventControllerForReminder(Data.Models.Reminder reminder, Action onSave, Action onCancel, Action onDelete) {
            // ParseLong throws when the stored native ID is not a decimal number. The edited
            // event's ID is kept on MainActivity next to the highest ID.
            MainActivity.Instance.oldEditReminderNativeId = Java.Lang.Long.ParseLong(reminder.ReminderNativeId);
            MainActivity.Instance.lastCalendarEventIdBeforeCalendarActivityCall = GetCalendarEventIdForNewEventAdded();
            ShowNativeCreateReminderControllerForEdit(reminder);
        }

        public void DeleteEventForReminder(Data.Models.Reminder reminder, Action onDelete) {
            // delete metadata
            DoDeleteReminder(reminder, onDelete);
        }



        public void ShowNativeCreateReminderControllerForInsert(WELRODEX.Data.Models.Reminder reminderEvent) {
            Android.Util.Log.Verbose(LOG_CAT, "ShowNativeCreateReminderControllerForInsert(1) : ENTER");
            // With an empty timestamp and an existing reminder, the three-argument form leaves
            // start and end at -1.
            ShowNativeCreateReminderControllerForInsert(reminderEvent, string.Empty);
        }

        public void ShowNativeCreateReminderControllerForInsert(string timestamp) {
            Android.Util.Log.Verbose(LOG_CAT, "ShowNativeCreateReminderControllerInsert(2) : ENTER");
            // A null reminder marks the event as new, so the timestamp, when given, sets its
            // start.
            ShowNativeCreateReminderControllerForInsert( null, timestamp);
        }

        public void ShowNativeCreateReminderControllerForEdit(WELRODEX.Data.Models.Reminder reminderEvent) {
            Android.Util.Log.Verbose(LOG_CAT, "ShowNativeCreateReminderControllerForEdit(1) : ENTER");
            ShowNativeCreateReminderControllerForEdit(reminderEvent, string.Empty);
        }



        public void DoDeleteReminder(Data.Models.Reminder reminder) {
            // delete Reminder
            DoDeleteReminder(reminder, null);
        }

        public void DoDeleteReminder(Data.Models.Reminder reminder, Action onDelete) {
            Android.Util.Log.Verbose(LOG_CAT, "DoDeleteReminder() : ENTER");
            // remove the system entry if it has been created
            if (reminder != null) {
                // A false result, meaning no matching provider row, is ignored, just as a thrown
                // error is.
                try {
                    RemoveReminder(reminder);
                } catch (Exception ex) {
                    // Provider failures are logged and swallowed, so the local record is still
                    // deleted and onDelete still runs.
                    Android.Util.Log.Debug("", ex.Message ?? "");
                }

                // delete the associated CalendarEvent record
                reminder.Delete();

                // do WELRODEX reminder calendar call background stuff
                if (onDelete != null) {
                    onDelete();
                }

            }

        }



        public void ShowNativeCreateReminderControllerForEdit(WELRODEX.Data.Models.Reminder reminderEvent, string timestamp) {
            Android.Util.Log.Verbose(LOG_CAT, "ShowNativeCreateReminderControllerForEdit(3) : ENTER");

            // Looks the event up in the app's calendar. If it is not there, the method returns
            // without opening anything.
            ICursor rowEventCursor = GetEventRowCursorForNativeId(Java.Lang.Long.ParseLong(reminderEvent.ReminderNativeId));
            if (rowEventCursor == null) {
                return;
            }

            long startTime = rowEventCursor.GetLong(PROJECTION_EVENT_START_INDEX);
            long endTime = rowEventCursor.GetLong(PROJECTION_EVENT_END_INDEX);
            Boolean allDay = (rowEventCursor.GetInt(PROJECTION_EVENT_ALLDAY_INDEX) == 1);
            string rrule = rowEventCursor.GetString(PROJECTION_EVENT_REPEAT_RULE_INDEX);

            // The values are copied out first so the cursor can be closed and released before the
            // activity starts.
            rowEventCursor.Close();
            rowEventCursor.Dispose();

            // Uses the insert action with the event MIME type, so the system screen opens
            // prefilled with the stored times, all-day flag and recurrence, and with CALENDAR_NAME
            // as the title.
            Intent intent = new Intent(Intent.ActionInsert);
            intent.SetType("vnd.android.cursor.item/event");
            intent.PutExtra("allDay", allDay);
            intent.PutExtra("rrule", rrule);
            intent.PutExtra("title", CalendarManager.CALENDAR_NAME);

            intent.PutExtra("eventTimezone", "UTC");
            intent.PutExtra("eventEndTimezone", "UTC");

            intent.PutExtra("dtstart", startTime);
            intent.PutExtra("dtend", endTime);

            // Both the dtstart/dtend columns and the beginTime/endTime extras are set; the latter
            // are the calendar intent's keys for prefilled times.
            intent.PutExtra("beginTime", startTime);
            intent.PutExtra("endTime", endTime);

            // The result returns to MainActivity under the edit request code.
            MainActivity.Instance.StartActivityForResult(intent, REMINDER_EDIT_ACTIVITY_REQUEST_ID);
        }


        // SHOW NATIVE CALENDAR HELPER METHODS

        public void ShowNativeCreateReminderControllerForInsert(WELRODEX.Data.Models.Reminder reminderEvent, string timestamp) {
            Android.Util.Log.Verbose(LOG_CAT, "ShowNativeCreateReminderControllerForInsert(3) : ENTER");

            // Both calendars start at the current time and only carry millisecond values.
            Java.Util.Calendar timeInMillisLocal = Java.Util.Calendar.GetInstance(Java.Util.Locale.Default);
            Java.Util.Calendar endTimeInMillisLocal = Java.Util.Calendar.GetInstance(Java.Util.Locale.Default);

            long startTime = -1;
            long endTime = -1;
            // This default recurrence survives only when an existing reminder is passed; start and
            // end then stay -1.
            string rrule = "FREQ=DAILY";

            // Was it new?
            if (reminderEvent == null) {
                reminderEvent = new WELRODEX.Data.Models.Reminder();

                // Get the start time if passed
                if (!string.IsNullOrEmpty(timestamp)) {

                    // The timestamp is parsed as a double, then truncated, so "3600000.9" gives
                    // 3600000 ms.
                    long timeIn = (long)Convert.ToDouble(timestamp);
                    timeInMillisLocal.TimeInMillis = timeIn;
                    startTime = timeInMillisLocal.TimeInMillis;

                    // The end is one hour later: 1000 × 60 × 60 = 3,600,000 ms.
                    endTimeInMillisLocal.TimeInMillis = (timeInMillisLocal.TimeInMillis + ((long)(1000 * 60 * 60)));
                    endTime = endTimeInMillisLocal.TimeInMillis;

                }

                // New events open with no recurrence.
                rrule = null;
            }

            Intent intent = new Intent(Intent.ActionInsert);
            intent.SetType("vnd.android.cursor.item/event");
            intent.PutExtra("allDay", false);
            intent.PutExtra("rrule", rrule);
            intent.PutExtra("title", CALENDAR_NAME);

            intent.PutExtra("eventTimezone", "UTC");
            intent.PutExtra("eventEndTimezone", "UTC");

            intent.PutExtra("dtstart", startTime);
            intent.PutExtra("dtend", endTime);

            intent.PutExtra("beginTime", startTime);
            intent.PutExtra("endTime", endTime);

            // The result returns to MainActivity under the insert request code.
            MainActivity.Instance.StartActivityForResult(intent, REMINDER_INSERT_ACTIVITY_REQUEST_ID);
        }

    }

}
