// Stand-in for Xamarin.Forms' Android platform (not served here): the web view renderer; its Android web view loads the element's source, and its client raises the element's Navigating and Navigated events as Xamarin.Forms' does.
using System.ComponentModel;
using Android.Content;
using Android.Webkit;
using AWebView = Android.Webkit.WebView;

namespace Xamarin.Forms.Platform.Android
{
    public class WebViewRenderer : ViewRenderer<WebView, AWebView>, IWebViewDelegate
    {
        public WebViewRenderer(Context context)
            : base(context)
        {
        }

        protected override AWebView CreateNativeControl()
        {
            var webView = new AWebView(Context);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;
            webView.SetWebViewClient(GetWebViewClient());
            webView.SetWebChromeClient(GetFormsWebChromeClient());
            return webView;
        }

        protected virtual WebViewClient GetWebViewClient() => new FormsWebViewClient(this);

        protected virtual FormsWebChromeClient GetFormsWebChromeClient() => new FormsWebChromeClient();

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
                e.NewElement.Source?.Load(this);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == WebView.SourceProperty.PropertyName)
                Element.Source?.Load(this);
        }

        public virtual void LoadHtml(string html, string baseUrl) => Control.LoadDataWithBaseURL(baseUrl ?? "file:///android_asset/", html, "text/html", "UTF-8", null);

        public virtual void LoadUrl(string url)
        {
            if (!SendNavigatingCanceled(url))
                Control.LoadUrl(url);
        }

        /// <summary>Raises the element's Navigating event; returns whether a handler cancelled the navigation.</summary>
        protected internal bool SendNavigatingCanceled(string url)
        {
            if (Element == null || string.IsNullOrWhiteSpace(url))
                return true;
            var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            Element.SendNavigating(args);
            return args.Cancel;
        }
    }

    public class FormsWebViewClient : WebViewClient
    {
        readonly WebViewRenderer renderer;

        public FormsWebViewClient(WebViewRenderer renderer)
        {
            this.renderer = renderer;
        }

        public override bool ShouldOverrideUrlLoading(AWebView view, string url) => renderer.SendNavigatingCanceled(url);

        public override bool ShouldOverrideUrlLoading(AWebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request.Url.ToString());

        public override void OnPageFinished(AWebView view, string url)
        {
            // This stub always reports Success for Navigated; the Xamarin.Forms client reports a
            // failed load as a failure and also updates the element's CanGoBack and CanGoForward.
            renderer.Element?.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, WebNavigationResult.Success));
            base.OnPageFinished(view, url);
        }
    }

    public class FormsWebChromeClient : WebChromeClient
    {
    }
}
