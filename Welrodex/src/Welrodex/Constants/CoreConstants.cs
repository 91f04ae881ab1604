namespace Welrodex.Constants;

/// <summary>
/// Class containing global constants.
/// </summary>
public static class CoreConstants
{
    public const int HoursInDay = 24;
    public const int MinutesInHour = 60;
    public const int SecondsInMinute = 60;
    public const int DaysInWeek = 7;
    public const int DaysInMonth = 30;
    public const int GalileoDefaultSecondOffset = 15;
    public const int GalileoMinimumSecondOffset = 0;
    public const int GalileoMaximumSecondOffset = 59;
    public const int GalileoOffsetIncrement = 1;
    public const int TimeSpanDefaultHour = 0;
    public const int TimeSpanDefaultMinute = 0;
    public const int TimeSpanDefaultSecond = 0;
    public const int TimeSpanDefaultDayValue = 0;

    /// <summary>
    /// Possible difference between the global server's reference time and the local reference time to allow processes
    /// by the local device to continue.
    /// Used in the /Services/TimeSynchronizationService.cs
    /// Specification according to atomic time of National Institute of Standards and Technology (U.S. Naval Observatory)
    /// </summary>
    public const double MaximumReferenceTimeOffset = 0.2;
}
