// Stand-in for Java.Util's Calendar, TimeZone and Locale (Mono.Android, no Android workload here): a local date and time with settable fields.
namespace Java.Util;

public enum CalendarField
{
    AmPm = 9,
    Hour = 10,
    Minute = 12,
    Second = 13,
    Millisecond = 14
}

public class TimeZone : Java.Lang.Object
{
    public static TimeZone Default => new();
}

public class Locale : Java.Lang.Object
{
    public static Locale Default => new();
}

public class Calendar : Java.Lang.Object
{
    DateTime local = DateTime.Now;

    public static Calendar GetInstance(TimeZone zone) => new();

    public static Calendar GetInstance(Locale locale) => new();

    /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
    public long TimeInMillis
    {
        get => new DateTimeOffset(local).ToUnixTimeMilliseconds();
        set => local = DateTimeOffset.FromUnixTimeMilliseconds(value).LocalDateTime;
    }

    /// <summary>Sets one field; Hour is the hour of the half day (0-11), AmPm 0 for the morning, 1 for the afternoon.</summary>
    public void Set(CalendarField field, int value)
    {
        var day = local.Date;
        var hour = local.Hour;
        switch (field)
        {
            case CalendarField.Hour:
                hour = (hour >= 12 ? 12 : 0) + value;
                break;
            case CalendarField.AmPm:
                hour = hour % 12 + (value == 1 ? 12 : 0);
                break;
        }
        local = day.AddHours(hour)
            .AddMinutes(field == CalendarField.Minute ? value : local.Minute)
            .AddSeconds(field == CalendarField.Second ? value : local.Second)
            .AddMilliseconds(field == CalendarField.Millisecond ? value : local.Millisecond);
    }
}
