// Stand-in for XLabs.Platform.Services.Geolocation (not served here): the location source and the position it gives.
using System.Threading.Tasks;

namespace XLabs.Platform.Services.Geolocation
{
    public interface IGeolocator
    {
        Task<Position> GetPositionAsync(int timeout);
    }

    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
