// Stand-in for Xamarin.Forms.Maps (not served here): a length on the ground, kept in meters.
namespace Xamarin.Forms.Maps
{
    public struct Distance
    {
        public Distance(double meters) { Meters = meters; }

        public double Meters { get; }

        public double Kilometers => Meters / 1000.0;

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000.0);
    }
}
