// Stand-in for Plugin.CurrentActivity (not served here): the activity in front, as the app's main activity hands it over at Init.
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }

        Context AppContext { get; }

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        static readonly Lazy<ICurrentActivity> current = new Lazy<ICurrentActivity>(() => new CurrentActivityImplementation());

        public static ICurrentActivity Current => current.Value;
    }

    class CurrentActivityImplementation : ICurrentActivity
    {
        public Activity Activity { get; set; }

        public Context AppContext => Application.Context;

        public void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
        }
    }
}
