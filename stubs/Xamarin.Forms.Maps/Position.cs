// Stand-in for Xamarin.Forms.Maps (not served here): a point on the globe in degrees, latitude clamped and longitude wrapped.
using System;

namespace Xamarin.Forms.Maps
{
    public struct Position : IEquatable<Position>
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            Longitude = longitude > 180 || longitude < -180 ? ((longitude % 360) + 540) % 360 - 180 : longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public bool Equals(Position other) => Latitude == other.Latitude && Longitude == other.Longitude;

        public override bool Equals(object obj) => obj is Position other && Equals(other);

        public override int GetHashCode() => (Latitude.GetHashCode() * 397) ^ Longitude.GetHashCode();

        public static bool operator ==(Position left, Position right) => left.Equals(right);

        public static bool operator !=(Position left, Position right) => !left.Equals(right);
    }
}
