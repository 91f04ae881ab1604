// Stand-in for Xamarin.Essentials' Android part (its reference assembly has no Platform class): Init keeps the activity Essentials works with.
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            CurrentActivity = activity;
        }
    }
}
