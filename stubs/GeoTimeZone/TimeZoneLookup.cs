// Stand-in for GeoTimeZone (not served here): without the library's boundary data, the zone is estimated from the longitude in 15° bands (Etc/GMT±N).
using System;

namespace GeoTimeZone
{
    public static class TimeZoneLookup
    {
        public static TimeZoneResult GetTimeZone(double latitude, double longitude)
        {
            if (double.IsNaN(latitude) || double.IsNaN(longitude) || Math.Abs(latitude) > 90 || Math.Abs(longitude) > 180)
                throw new ArgumentException("The coordinates are out of range.");
            var hours = (int)Math.Round(longitude / 15.0, MidpointRounding.AwayFromZero);
            // The Etc zones count the other way round: Etc/GMT-5 is five hours ahead of UTC.
            return new TimeZoneResult(hours == 0 ? "Etc/GMT" : "Etc/GMT" + (hours > 0 ? "-" : "+") + Math.Abs(hours));
        }
    }

    public class TimeZoneResult
    {
        internal TimeZoneResult(string result) { Result = result; }

        public string Result { get; }
    }
}
