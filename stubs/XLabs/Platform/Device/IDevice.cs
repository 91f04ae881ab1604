// Stand-in for XLabs.Platform.Device (not served here): the device facts the app reads.
using XLabs.Platform.Services;

namespace XLabs.Platform.Device
{
    public interface IDevice
    {
        string Id { get; }
        IDisplay Display { get; }
        IPhoneService PhoneService { get; }
    }

    public interface IDisplay
    {
        int Height { get; }
        int Width { get; }
        double Scale { get; }
    }
}
