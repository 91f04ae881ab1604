// Stand-in for XLabs.Platform.Services (not served here): the phone dialer.
namespace XLabs.Platform.Services
{
    public interface IPhoneService
    {
        void DialNumber(string number);
    }
}
