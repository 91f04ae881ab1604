// Stand-in for glidex.forms (not served here): Glide would load the images of Xamarin.Forms on Android; nothing is drawn on the console phone.
namespace Android.Glide
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static bool Debug { get; private set; }

        public static void Init(bool debug = false)
        {
            Debug = debug;
            IsInitialized = true;
        }
    }
}
