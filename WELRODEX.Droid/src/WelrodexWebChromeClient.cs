/*
 * Handles fullscreen custom views (such as HTML5 video) and JavaScript confirm dialogs for pages
 * shown in MainActivity. OnShowCustomView saves the window's system UI visibility and requested
 * orientation, then lays the view over the decor view. OnHideCustomView removes the view, restores
 * both values and tells the callback the view is hidden. OnJsConfirm shows a native dialog and
 * keeps the JsResult so the Ok and Cancel handlers can complete it.
 */
using Android.Webkit;
using Android.Widget;
using Android.Views;
using Android.Content.PM;
using Android.Graphics;
using Xamarin.Essentials;
using WELRODEX.Utilities;
using System;

namespace WELRODEX.Droid
{
    public class WelrodexWebChromeClient : WebChromeClient
    {
        View customView;
        WebChromeClient.ICustomViewCallback customViewCallback;
        protected FrameLayout fullscreenContainer;
        ScreenOrientation originalOrientation;
        StatusBarVisibility originalSystemUiVisibility;

        private Android.Content.Context mContext;
        private JsResult res;

        public override void OnShowCustomView(View view, WebChromeClient.ICustomViewCallback callback)
        {
            // A second show request while a view is displayed hides the current view instead of
            // showing the new one.
            if (customView != null)
            {
                OnHideCustomView();
                callback.OnCustomViewHidden();
                return;
            }

            customView = view;
            
            customView.SetBackgroundColor(Color.Black);
            originalSystemUiVisibility = MainActivity.Instance.Window.DecorView.SystemUiVisibility;
            originalOrientation = MainActivity.Instance.RequestedOrientation;
            customViewCallback = callback;
            (MainActivity.Instance.Window.DecorView as FrameLayout).AddView(customView, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            MainActivity.Instance.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
        }

        public override void OnHideCustomView()
        {
            (MainActivity.Instance.Window.DecorView as FrameLayout).RemoveView(customView);
            customView = null;
            MainActivity.Instance.Window.DecorView.SystemUiVisibility = originalSystemUiVisibility;
            MainActivity.Instance.RequestedOrientation = originalOrientation;
            customViewCallback.OnCustomViewHidden();
            customViewCallback = null;
        }

        public WelrodexWebChromeClient(Android.Content.Context context)
        {
            mContext = context;
        }

        public override bool OnJsConfirm(Android.Webkit.WebView view, string url, string message, JsResult result)
        {
            // Only one pending result is kept, so a second confirm before the first is answered
            // replaces it.
            this.res = result;
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(mContext);
            builder.SetTitle(AppInfo.Name);
            builder.SetMessage(message);
            builder.SetPositiveButton(Android.Resource.String.Ok, Ok);
            builder.SetNegativeButton(Android.Resource.String.Cancel, Cancel);
            builder.Create();
            Android.App.AlertDialog dialog = builder.Show();
            dialog.CancelEvent += (s, e) => result.Cancel();
            // Returning true tells the WebView the dialog is handled here and to wait for Confirm
            // or Cancel.
            return true;
        }

        private void Cancel(object sender, Android.Content.DialogClickEventArgs e)
        {
            this.res.Cancel();
        }

        private void Ok(object sender, Android.Content.DialogClickEventArgs e)
        {
            this.res.Confirm();            
        }
    }
}
