/*
 * Base web view renderer that applies shared settings to the native WebView, such as the element's
 * background color, JavaScript, DOM storage, file access and wide viewport, and installs the app's
 * chrome client. For an InterfaceWebView element it hands ClearAllMemory back to the element.
 * Unless PageSource starts with "http", it also installs a WelrodexWebViewClient driven by the
 * element's ClientHandler.
 */
using System;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Webkit;
using WELRODEX.Forms.Components;
using Xamarin.Forms.Platform.Android;

namespace WELRODEX.Droid.Renderers
{
    public class InterfaceWebViewRenderer : global::Xamarin.Forms.Platform.Android.WebViewRenderer
    {
        public InterfaceWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            // NewElement is read without a null check, so this expects a new element to be
            // attached.
            Control.SetBackgroundColor(e.NewElement.BackgroundColor.ToAndroid());

            // The &= with a version test forces the flag to false on API 17 and above and leaves
            // its current value below that.
            Control.Settings.MediaPlaybackRequiresUserGesture &= (int)Build.VERSION.SdkInt < 17;
            Control.Settings.JavaScriptEnabled = true;
            Control.Settings.AllowFileAccess = true;
            Control.Settings.AllowFileAccessFromFileURLs = true;
            Control.Settings.AllowUniversalAccessFromFileURLs = false;
            Control.Settings.LoadWithOverviewMode = true;
            Control.Settings.UseWideViewPort = true;
            Control.Settings.DomStorageEnabled = true;
            Control.Settings.SetRenderPriority(WebSettings.RenderPriority.High);

            Control.SetWebChromeClient(new WelrodexWebChromeClient(Context));

            if (typeof(InterfaceWebView).GetTypeInfo().IsAssignableFrom(e.NewElement.GetType().GetTypeInfo()))
            {
                var interfaceWebView = (InterfaceWebView)e.NewElement;

                // Gives the element a delegate bound to this renderer, so shared code can clear
                // this WebView's cache, form data and web storage.
                interfaceWebView.ClearAllMemory = this.ClearAllMemory;

                // Returns before the custom client is set, so an http or https PageSource keeps
                // the base renderer's client.
                if(!String.IsNullOrEmpty(interfaceWebView.PageSource) && interfaceWebView.PageSource.StartsWith("http", StringComparison.CurrentCulture))
                {
                   //Cannot load webcontent from http protocol
                   return;
                }

                if (interfaceWebView.ClientHandler is { } handler)
                {
                    Control.SetWebViewClient(new WelrodexWebViewClient(handler, this));
                }
            }
        }

        public void ClearAllMemory()
        {
            // Any exception from clearing is swallowed, so this call does not throw.
            try
            {
                Control.ClearCache(true);
                Control.ClearFormData();
                WebStorage.Instance.DeleteAllData();
            }
            catch(Exception ex)
            {

            }
        }
    }
}
