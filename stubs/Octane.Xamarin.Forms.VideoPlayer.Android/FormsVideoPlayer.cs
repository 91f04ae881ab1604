// Stand-in for the Octane video player's Android part (not served here): nothing is played on the console phone, so Init has no renderer to register.
namespace Octane.Xamarin.Forms.VideoPlayer.Android
{
    public static class FormsVideoPlayer
    {
        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            IsInitialized = true;
        }
    }
}
