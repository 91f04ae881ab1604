/*
 * Routes a WebView's navigation and resource requests for the app's custom link schemes. Both
 * overloads of ShouldInterceptRequest and of ShouldOverrideUrlLoading reduce the request to a URL
 * string. They pass it to DoShouldInterceptRequest or DoShouldOverrideUrlLoading, which read the
 * scheme through UrlActionParser and hand recognised links to ClientHandler on a background task.
 * The "share" scheme is the exception: it opens the platform share sheet for the "ShareUrl"
 * application property. The error callbacks set NavigationResult to Failure on an access-denied
 * error, and OnPageFinished reports the stored result to the Forms element through Renderer.
 */
using Android.Webkit;
using WELRODEX.Utilities;
using WELRODEX.WebViews;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WELRODEX.Droid.Renderers;
using Xamarin.Essentials;
using System.Resources;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;

namespace WELRODEX.Droid
{
    public class WelrodexWebViewClient : WebViewClient
    {
        /// <summary>
        /// Receives every recognised link. It is set only by the two-argument constructor; the
        /// parameterless one leaves it and Renderer null.
        /// </summary>
        public IHtmlWebViewClientHandler ClientHandler { get; set; }
        /// <summary>
        /// Its Element receives the navigated events; OnPageFinished checks both the renderer and
        /// its Element for null before sending.
        /// </summary>
        public InterfaceWebViewRenderer Renderer { get; set; }
        /// <summary>
        /// Starts as Success. Within this class only the error callbacks change it, and nothing
        /// here resets it, so a Failure carries over to later pages on the same client.
        /// </summary>
        private WebNavigationResult _navigationResult = WebNavigationResult.Success;
        public WebNavigationResult NavigationResult
        {
            get => _navigationResult;
            set => _navigationResult = value;
        }

        public WelrodexWebViewClient(IHtmlWebViewClientHandler clientHandler, InterfaceWebViewRenderer renderer)
        {
            ClientHandler = clientHandler;
            Renderer = renderer;
        }

        public WelrodexWebViewClient()
        {
        }

        public override void OnPageFinished(Android.Webkit.WebView view, string url)
        {
            UrlWebViewSource urlWebViewSource = new UrlWebViewSource { Url = url };
            // Every finished page is reported as a NewPage navigation with the current
            // NavigationResult, so a page that hit access denied reaches the Forms element as
            // Failure.
            WebNavigatedEventArgs eventArgs = new WebNavigatedEventArgs(WebNavigationEvent.NewPage, urlWebViewSource, url, NavigationResult);
            if (Renderer != null && Renderer.Element != null)
                Renderer.Element.SendNavigated(eventArgs);
            base.OnPageFinished(view, url);
        }

        public override void OnReceivedError(Android.Webkit.WebView view, ClientError errorCode, string description, string failingUrl)
        {
            // Only access-denied errors mark the navigation as failed; other errors leave
            // NavigationResult as it was and do not reach the base handler.
            if (description == "net::ERR_ACCESS_DENIED")
                NavigationResult = WebNavigationResult.Failure;
        }

        public override void OnReceivedError(Android.Webkit.WebView view, IWebResourceRequest request, WebResourceError error)
        {
            if (error.Description == "net::ERR_ACCESS_DENIED")
                NavigationResult = WebNavigationResult.Failure;
        }

        public override WebResourceResponse ShouldInterceptRequest(Android.Webkit.WebView view, string url)
        {
            // A non-null response means the URL used a handled scheme; otherwise default WebView
            // loading goes ahead.
            WebResourceResponse intercept = DoShouldInterceptRequest(view, url);
            if (intercept != null)
                return intercept;
            return base.ShouldInterceptRequest(view, url);
        }

        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
        {
            return DoShouldOverrideUrlLoading(view, url);
        }

        public override WebResourceResponse ShouldInterceptRequest(Android.Webkit.WebView view, IWebResourceRequest request)
        {
            // The request is reduced to its URL string so both Android API paths share the same
            // dispatch.
            string url = request.Url.ToString();
            WebResourceResponse intercept = DoShouldInterceptRequest(view, url);
            if (intercept != null)
                return intercept;
            return base.ShouldInterceptRequest(view, request);
        }

        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, IWebResourceRequest request)
        {
            string url = request.Url.ToString();
            return DoShouldOverrideUrlLoading(view, url);
        }

        public WebResourceResponse DoShouldInterceptRequest(Android.Webkit.WebView view, string url)
        {
            UrlActionParser urlActionParser = new UrlActionParser(url);

            // Placeholder empty CSS response with no data stream. It is returned in place of the
            // real resource for handled schemes, so the WebView loads nothing for that request.
            WebResourceResponse wrr = new WebResourceResponse("text/css", "UTF-8", null);
            // ShouldInterceptRequest is called off the UI thread, while WebView methods must run
            // on the main looper, so StopLoading is posted there rather than called directly.
            Action StopImmediately = delegate {
                new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(delegate { view.StopLoading(); });
            };

            // This scheme list is not the same as the one in DoShouldOverrideUrlLoading: "review"
            // and "reviewset" are intercepted here but fall to the default case there.
            switch (urlActionParser.Protocol)
            {
                case "link":
                case "category":
                case "content":
                case "domamap":
                case "image":
                case "maplocation":
                case "video":
                case "edivo":
                case "app":
                case "notes":
                case "emcms":
                case "form":
                case "pdfviewer":
                case "printform":
                case "review":
                case "reviewset":
                case "tel":
                    StopImmediately();
                    // The handler runs on the thread pool and is not awaited, so the placeholder
                    // is returned at once.
                    _ = System.Threading.Tasks.Task.Run(async () => { await ClientHandler?.InterceptClientRequest(url); });
                    return wrr;
                case "sms":
                    StopImmediately();
                    _ = System.Threading.Tasks.Task.Run(async () => { await ClientHandler?.InterceptClientRequest(url); });
                    return wrr;
                case "mailto":                   
                    StopImmediately();
                    _ = System.Threading.Tasks.Task.Run(async () => { await ClientHandler?.InterceptClientRequest(url); });
                    return wrr;
                case "share":
                    StopImmediately();
                    // The clicked URL is ignored; whatever path is stored in the ShareUrl
                    // application property is shared instead.
                    ShareFromUrl(Common.GetApplicationPropertyString("ShareUrl"));
                    return wrr;
                default:
                    // Null tells both ShouldInterceptRequest overloads to fall back to the base
                    // implementation.
                    return null;
            }
        }

        public bool DoShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
        {
            UrlActionParser urlActionParser = new UrlActionParser(url);

            // This check runs before the scheme switch, so the flag is set even when the URL then
            // loads normally through the default case.
            if (url.Contains("SetLastActiveContentAsViewedAndGetNextContent"))
            {
                Common.SetApplicationProperty("hasVideoEnded", true);
            }

            switch (urlActionParser.Protocol)
            {
                case "link":
                case "category":
                case "content":
                case "domamap":
                case "image":
                case "maplocation":
                case "video":
                case "edivo":
                case "app":
                case "notes":
                case "emcms":
                case "form":
                case "http":
                case "https":
                case "pdfviewer":
                case "printform":
                case "talrafen":
                case "tel":                       
                    _ = System.Threading.Tasks.Task.Run(async () => { await ClientHandler?.InterceptClientRequest(url); });
                    // Returning true stops the WebView from loading the URL itself; the handler
                    // alone carries out the action.
                    return true;
                case "sms":
                    _ = System.Threading.Tasks.Task.Run(async () => { await ClientHandler?.InterceptClientRequest(url); });
                    return true;
                case "mailto":
                    _ = System.Threading.Tasks.Task.Run(async () => { await ClientHandler?.InterceptClientRequest(url); });
                    return true;
                case "share":
                    ShareFromUrl(Common.GetApplicationPropertyString("ShareUrl"));
                    return true;
                default:
                    // Any scheme not listed is loaded by the WebView as usual.
                    return false;
            }
        }

        private async void ShareFromUrl(string url)
        {
            try
            {
                // The stored value is used as a local file path for ShareFile.
                Xamarin.Essentials.ShareFileRequest request = new Xamarin.Essentials.ShareFileRequest
                {
                    Title = "",
                    File = new ShareFile(url)
                };

                // The task is awaited so a failure can be reported; callers do not wait for the
                // share sheet.
                await Xamarin.Essentials.Share.RequestAsync(request);
            }
            catch (Exception)
            {
                MainActivity.Instance.RunOnUiThread(() =>
                    Toast.MakeText(MainActivity.Instance, "Unable to share file.", ToastLength.Short).Show());
            }
        }

        private void MailFromUrl(string url)
        {
            string mailto = url.Substring("mailto:".Length);

            Intent emailIntent = new Intent(Android.Content.Intent.ActionSend);
            emailIntent.SetType("message/rfc822");
            emailIntent.PutExtra(Intent.ExtraEmail, new[] { mailto });

            try
            {
                // The chooser lets the user pick a mail app. If nothing handles message/rfc822,
                // ActivityNotFoundException is caught and a toast is shown.
                MainActivity.Instance.StartActivity(Intent.CreateChooser(emailIntent, "Send email:"));
            }
            catch (Android.Content.ActivityNotFoundException)
            {
                Toast.MakeText(MainActivity.Instance, "No email application found!", ToastLength.Short).Show();
            }
        }

    }
}
