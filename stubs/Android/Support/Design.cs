// Stand-in for the Android support design library (Xamarin.Android.Support.Design, not served here): tabs and the bottom navigation with its menu views.
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    /// <summary>
    /// UpdateMenuView has an empty body here, whereas the support library refreshes the item views
    /// from the menu in it; the item view's tint and colour setters only store what they are given.
    /// </summary>
    public enum LabelVisibilityMode
    {
        LabelVisibilityAuto = -1,
        LabelVisibilitySelected = 0,
        LabelVisibilityLabeled = 1,
        LabelVisibilityUnlabeled = 2
    }

    public class TabLayout : HorizontalScrollView
    {
        public TabLayout(Context context)
            : base(context)
        {
        }

        public interface IOnTabSelectedListener
        {
            void OnTabSelected(Tab tab);

            void OnTabUnselected(Tab tab);

            void OnTabReselected(Tab tab);
        }

        public class Tab : Java.Lang.Object
        {
            public string Text { get; set; }

            public int Position { get; set; }
        }
    }

    public class BottomNavigationView : FrameLayout
    {
        public BottomNavigationView(Context context)
            : base(context)
        {
        }

        public interface IOnNavigationItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem item);
        }

        public LabelVisibilityMode LabelVisibilityMode { get; set; }
    }
}

namespace Android.Support.Design.Internal
{
    public class BottomNavigationMenuView : ViewGroup
    {
        public BottomNavigationMenuView(Context context)
            : base(context)
        {
        }

        public void UpdateMenuView()
        {
        }
    }

    public class BottomNavigationItemView : FrameLayout
    {
        public BottomNavigationItemView(Context context)
            : base(context)
        {
        }

        public ColorStateList IconTintList { get; private set; }

        public ColorStateList TextColor { get; private set; }

        public void SetIconTintList(ColorStateList tint) => IconTintList = tint;

        public void SetTextColor(ColorStateList color) => TextColor = color;
    }
}
