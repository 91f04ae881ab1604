/*
 * Customizes the native SearchView behind a Forms SearchBar. It sets plain text input and replaces
 * the magnifier icon with the app's search drawable. Child views inside the SearchView are found
 * by the platform's resource ids, which are looked up by name at run time.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AView = Android.Views.View;
using EditText = Android.Widget.EditText;
using ImageView = Android.Widget.ImageView;
using Button = Android.Widget.Button;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using SearchView = Android.Widget.SearchView;
using Color = Android.Graphics.Color;

namespace WELRODEX.Droid.Renderers
{
    public class WELRODEXSearchBarRenderer : SearchBarRenderer
    {
        public WELRODEXSearchBarRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            if (Control == null) return;

            SearchView view = base.Control;

            // ClassText asks for a plain text keyboard.
            view.SetInputType(Android.Text.InputTypes.ClassText);

            /// Uses Android names, hence the reference to android.resources, which is actually a part of the droid api
            //https://stackoverflow.com/questions/35928183/how-to-change-text-size-of-search-view
            int searchTextId = view.Context.Resources.GetIdentifier("android:id/search_src_text", null, null);
            AView searchText = view.FindViewById(searchTextId);

            //https://stackoverflow.com/questions/48804400/progress-tint-drawable-also-change-searchview-underline-color
            int searchPlateId = view.Context.Resources.GetIdentifier("android:id/search_plate", null, null);
            AView searchPlate = view.FindViewById(searchPlateId);
            

            // The platform's magnifier icon is found by name and used without a null check, so it
            // is expected to exist in this SearchView.
            int searchIconId = view.Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
            ImageView searchIcon = view.FindViewById(searchIconId) as ImageView;
            searchIcon.SetImageResource(Resource.Drawable.search);
        }
    }

    
}
