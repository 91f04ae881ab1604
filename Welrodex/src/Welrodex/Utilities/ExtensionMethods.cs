/*
 * Converts a DateTime to whole seconds since the Unix epoch, moving it to UTC first and flooring,
 * so 1.9 s past the epoch gives 1.
 */
using System;

namespace WELRODEX.Utilities
{
    /// <summary>
    /// Defines useful extension methods
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary> 
        /// Extension method for the DateTime object that converts the date to a UTC timestamp.
        /// </summary>
        public static double ToTimestamp(this DateTime date)
        {
            DateTime UnixTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return Math.Floor((date.ToUniversalTime() - UnixTime).TotalSeconds);
        }
    }
}
