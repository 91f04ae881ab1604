// The client ForwardingWebViewRenderer sets on its web view: every callback goes on to the client Xamarin.Forms would have set (when there is one), and subclasses can raise the element's Navigated event.
using Android.Net.Http;
using Android.Webkit;
using Xamarin.Forms;
using WebView = Android.Webkit.WebView;

namespace WELRODEX.Droid
{
    /// <summary>
    /// Keeps the renderer and the client it replaced. Each overridden callback goes to that client,
    /// and falls back to WebViewClient's own behaviour when there is no such client.
    /// </summary>
    public class ForwardingWebViewClient : WebViewClient
    {
        private readonly ForwardingWebViewRenderer _renderer;
        /// <summary>
        /// May be null; every override checks it before use.
        /// </summary>
        private readonly WebViewClient _originalClient;

        public ForwardingWebViewClient(ForwardingWebViewRenderer renderer, WebViewClient originalClient)
        {
            _renderer = renderer;
            _originalClient = originalClient;
        }

        /// <summary>
        /// The ?. yields a nullable bool, so ?? falls back to base only when there is no original
        /// client. An original client that returns false does not trigger the fallback.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) =>
            _originalClient?.ShouldOverrideUrlLoading(view, request) ?? base.ShouldOverrideUrlLoading(view, request);

        public override bool ShouldOverrideUrlLoading(WebView view, string url) =>
            _originalClient?.ShouldOverrideUrlLoading(view, url) ?? base.ShouldOverrideUrlLoading(view, url);

        public override WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) =>
            _originalClient != null ? _originalClient.ShouldInterceptRequest(view, request) : base.ShouldInterceptRequest(view, request);

        /// <summary>
        /// When there is an original client, raising Navigated is left to it. Without one, every
        /// finished page is reported as a successful NewPage navigation to its url.
        /// </summary>
        public override void OnPageFinished(WebView view, string url)
        {
            if (_originalClient != null)
                _originalClient.OnPageFinished(view, url);
            else
                SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, WebNavigationResult.Success));
        }

        public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
            if (_originalClient != null)
                _originalClient.OnReceivedError(view, request, error);
            else
                base.OnReceivedError(view, request, error);
        }

        public override void OnReceivedSslError(WebView view, SslErrorHandler handler, SslError error)
        {
            if (_originalClient != null)
                _originalClient.OnReceivedSslError(view, handler, error);
            else
                base.OnReceivedSslError(view, handler, error);
        }

        protected void SendNavigated(WebNavigatedEventArgs args)
        {
            // Nothing is raised while the renderer has no Element.
            _renderer.Element?.SendNavigated(args);
        }
    }
}
