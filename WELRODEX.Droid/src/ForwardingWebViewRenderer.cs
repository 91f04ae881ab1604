using System;
using System.Reflection;
using Android.Content;
using Android.Webkit;
using Xamarin.Forms.Platform.Android;

namespace WELRODEX.Droid
{
    public abstract class ForwardingWebViewRenderer : WebViewRenderer
    {
        private Type _xamarinWebViewClientType;
        private ConstructorInfo _xamarinWebViewClientConstructorInfo;
        
        protected ForwardingWebViewRenderer(Context context) : base(context)
        {
        }
        
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            // This gets the client that Xamarin.Forms would normally set
            WebViewClient xamarinClient = CreateXamarinWebViewClient();

            // Create the client that will forward the methods
            ForwardingWebViewClient forwardingClient = new ForwardingWebViewClient(this, xamarinClient);

            // Set the client on the web view
            Control.SetWebViewClient(forwardingClient);
        }

        // We need a few things for reflection
        // We could easily recreate it, but reflection is the safest way
        // as the WebClient type is internal
        protected Type XamarinWebViewClientType =>
            _xamarinWebViewClientType
            ?? (_xamarinWebViewClientType = typeof(WebViewRenderer).GetNestedType("WebClient", BindingFlags.NonPublic));
        
        protected ConstructorInfo XamarinWebViewClientConstructorInfo =>
            _xamarinWebViewClientConstructorInfo
             ?? (_xamarinWebViewClientConstructorInfo = XamarinWebViewClientType?.GetConstructor(new[] { typeof(WebViewRenderer) }));

        protected WebViewClient CreateXamarinWebViewClient() =>
            (WebViewClient)XamarinWebViewClientConstructorInfo?.Invoke(new object[]{this});
    }
}
