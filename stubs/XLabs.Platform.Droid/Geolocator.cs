// Stand-in for XLabs' Android geolocator (not served here): the console phone has no location hardware; it answers the position the phone sets (Location), else the request fails as one that gets no fix.
using System;
using System.Threading.Tasks;

namespace XLabs.Platform.Services.Geolocation
{
    public class Geolocator : IGeolocator
    {
        /// <summary>Where the phone is, when the phone says so.</summary>
        public static Position Location { get; set; }

        public Task<Position> GetPositionAsync(int timeout)
        {
            var location = Location;
            if (location == null)
                return Task.FromException<Position>(new TimeoutException("no location fix"));
            return Task.FromResult(new Position { Latitude = location.Latitude, Longitude = location.Longitude });
        }
    }
}
