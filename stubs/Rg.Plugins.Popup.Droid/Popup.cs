// Stand-in for Rg.Plugins.Popup's Android part (not served here): the popups are shown by the console phone from PopupNavigation's stack, so Init has nothing to attach.
using Android.Content;
using Android.OS;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static bool IsInitialized { get; private set; }

        public static Context Context { get; private set; }

        public static void Init(Context context, Bundle bundle)
        {
            Context = context;
            IsInitialized = true;
        }
    }
}
