// Stand-in for Xamarin.Forms.Maps (not served here): a region of the map, a center and its height and width in degrees (spherical earth).
using System;

namespace Xamarin.Forms.Maps
{
    public sealed class MapSpan
    {
        const double EarthRadiusMeters = 6371000.0;
        const double MetersPerDegree = EarthRadiusMeters * Math.PI / 180.0;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(Math.Max(latitudeDegrees, 0.0), 90.0);
            LongitudeDegrees = Math.Min(Math.Max(longitudeDegrees, 0.0), 180.0);
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        /// <summary>The region around center that reaches radius north, south, east and west of it.</summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2 * radius.Meters / MetersPerDegree;
            var metersPerLongitudeDegree = MetersPerDegree * Math.Cos(center.Latitude * Math.PI / 180.0);
            var longitudeDegrees = metersPerLongitudeDegree > 0 ? 2 * radius.Meters / metersPerLongitudeDegree : 180.0;
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }
    }
}
