// Stand-in for FFImageLoading's Xamarin.Forms Android renderer (not served here): nothing is drawn on the console phone, so Init has no renderer to register.
namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(bool? enableFastRenderer)
        {
            IsInitialized = true;
        }
    }
}
