// Stand-in for the Android support libraries' AppCompat parts (Xamarin.Android.Support.v7.AppCompat, not served here): the AppCompat activity, toolbar and text view.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : Android.Views.ViewGroup
    {
        public Toolbar(Context context)
            : base(context)
        {
        }

        public Drawable NavigationIcon { get; set; }

        public int NavigationIconResource { get; private set; }

        public string Title { get; set; }

        public void SetNavigationIcon(int resId)
        {
            NavigationIconResource = resId;
            NavigationIcon = new Drawable();
        }
    }

    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context)
            : base(context)
        {
        }
    }
}
