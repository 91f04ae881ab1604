// Great-circle distance between two coordinates (haversine), in miles or kilometers.
using System;

namespace WELRODEX.DistanceCalculation
{
    public enum GeoCodeCalcMeasurement
    {
        Miles,
        Kilometers
    }

    public static class GeoCodeCalc
    {
        const double EarthRadiusInMiles = 3956.0;
        const double EarthRadiusInKilometers = 6367.0;

        static double ToRadian(double degrees) => degrees * Math.PI / 180.0;

        /// <summary>
        /// For example (0, 0) to (0, 1) gives about 111.1 km.
        /// </summary>
        public static double CalcDistance(double lat1, double lng1, double lat2, double lng2, GeoCodeCalcMeasurement measurement)
        {
            // Anything but Kilometers uses the miles radius.
            double radius = measurement == GeoCodeCalcMeasurement.Kilometers ? EarthRadiusInKilometers : EarthRadiusInMiles;
            double dLat = ToRadian(lat2 - lat1);
            double dLng = ToRadian(lng2 - lng1);
            // a is the haversine of the central angle. For (0, 0) to (0, 1) it is about 7.6e-5,
            // and the angle comes out as dLng, 0.017453 rad, giving 3956 × 0.017453 ≈ 69.0 miles.
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(ToRadian(lat1)) * Math.Cos(ToRadian(lat2)) * Math.Pow(Math.Sin(dLng / 2), 2);
            // Math.Min keeps rounding from pushing Asin's argument above 1 for nearly opposite
            // points, which would give NaN.
            return radius * 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }
    }
}
