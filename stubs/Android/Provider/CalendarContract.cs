// Stand-in for Android.Provider.CalendarContract (Mono.Android, no Android workload here): the calendar provider's URIs, column names and the access level it stores.
namespace Android.Provider;

/// <summary>
/// Holds the calendar provider's authority, table URIs and column names as constants;
/// CalendarAccess carries only the owner level, 700, unlike Android, which also defines the lower
/// access levels.
/// </summary>
public static class CalendarContract
{
    public const string Authority = "com.android.calendar";
    public const string CallerIsSyncadapter = "caller_is_syncadapter";

    public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://" + Authority);

    public static class Calendars
    {
        public const string Name = "name";

        public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://" + Authority + "/calendars");

        public static class InterfaceConsts
        {
            public const string Id = "_id";
            public const string AccountName = "account_name";
            public const string AccountType = "account_type";
            public const string CalendarDisplayName = "calendar_displayName";
            public const string CalendarColor = "calendar_color";
            public const string CalendarAccessLevel = "calendar_access_level";
            public const string CalendarTimeZone = "calendar_timezone";
            public const string OwnerAccount = "ownerAccount";
            public const string Visible = "visible";
            public const string SyncEvents = "sync_events";
        }
    }

    public static class Events
    {
        public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://" + Authority + "/events");

        public static class InterfaceConsts
        {
            public const string Id = "_id";
            public const string CalendarId = "calendar_id";
            public const string CalendarDisplayName = "calendar_displayName";
            public const string CalendarTimeZone = "calendar_timezone";
            public const string Title = "title";
            public const string Description = "description";
            public const string Dtstart = "dtstart";
            public const string Dtend = "dtend";
            public const string Duration = "duration";
            public const string AllDay = "allDay";
            public const string EventTimezone = "eventTimezone";
            public const string EventEndTimezone = "eventEndTimezone";
            public const string Rrule = "rrule";
            public const string Deleted = "deleted";
        }
    }

    public static class Instances
    {
        public const string Begin = "begin";
        public const string End = "end";
        public const string EventId = "event_id";

        public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://" + Authority + "/instances/when");

        public static class InterfaceConsts
        {
            public const string Id = "_id";
            public const string CalendarId = "calendar_id";
            public const string Title = "title";
            public const string Description = "description";
            public const string CalendarTimeZone = "calendar_timezone";
        }
    }
}

public enum CalendarAccess
{
    AccessOwner = 700,
}
