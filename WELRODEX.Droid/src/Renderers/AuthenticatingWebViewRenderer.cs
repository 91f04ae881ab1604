/*
 * Web view renderer that lets the InterfaceWebView element decide, through its
 * ShouldTrustUnknownCertificate callback, whether a page with an SSL error may load. It records
 * the details of each Navigating event. When a certificate is refused, or no callback is set, it
 * uses those details to report a failed Navigated event. OnElementChanged installs an
 * AuthenticatingWebViewClient that wraps the Xamarin.Forms client for forwarding.
 */
using Android.Content;
using Android.Net.Http;
using Android.Runtime;
using Android.Views.InputMethods;
using Android.Webkit;
using WELRODEX.Forms.Components;
using WELRODEX.WebViews;
using Xamarin.Forms.Platform.Android;

namespace WELRODEX.Droid.Renderers
{
    /// THIS IMPLEMENTATION IS NOT SECURE
    /// THE CLIENT CAN ALWAYS OVERRIDE THE CERTIFICATE VALIDATION HANDLER

    public class AuthenticatingWebViewRenderer : ForwardingWebViewRenderer
    {
        /// <summary>
        /// These three are written by HandleElementNavigating and read when an SSL error is
        /// reported as a failed navigation; they keep their defaults until the first Navigating
        /// event.
        /// </summary>
        private Xamarin.Forms.WebNavigationEvent _lastNavigationEvent;
        private Xamarin.Forms.WebViewSource _lastSource;
        private string _lastUrl;

        public AuthenticatingWebViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Hides the base Element behind a cast, which throws if the element is not an
        /// InterfaceWebView.
        /// </summary>
        private InterfaceWebView Element => (InterfaceWebView)base.Element;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            // The base call already installs a ForwardingWebViewClient; the client set below
            // replaces it.
            base.OnElementChanged(e);
            /// This gets the client that Xamarin.Forms would normally set
            WebViewClient xamarinClient = CreateXamarinWebViewClient();

            /// Create the client that will forward the methods
            var forwardingClient = new AuthenticatingWebViewClient(this, xamarinClient);

            /// Set the client on the web view
            Control.SetWebViewClient(forwardingClient);

            // Moves the Navigating subscription from the old element to the new one, so a replaced
            // element no longer updates the stored navigation.
            if (e.OldElement != null)
            {
                e.OldElement.Navigating -= HandleElementNavigating;
            }

            if (e.NewElement != null)
            {
                e.NewElement.Navigating += HandleElementNavigating;
            }
        }

        private void HandleElementNavigating(object sender, Xamarin.Forms.WebNavigatingEventArgs e)
        {
            _lastNavigationEvent = e.NavigationEvent;
            _lastSource = e.Source;
            _lastUrl = e.Url;
        }
        
        private class AuthenticatingWebViewClient : ForwardingWebViewClient
        {
            private readonly AuthenticatingWebViewRenderer _renderer;
            
            public AuthenticatingWebViewClient(AuthenticatingWebViewRenderer renderer, WebViewClient originalClient) : base(renderer, originalClient)
            {
                _renderer = renderer;
            }

            public override void OnReceivedSslError(Android.Webkit.WebView view, SslErrorHandler handler, SslError error)
            {
                var handled = false;

                // The property pattern binds the callback only when it is not null; with none set,
                // the load is cancelled.
                if (_renderer.Element.ShouldTrustUnknownCertificate is { } certificateHandler)
                {
                    // The callback receives the failing URL together with the Android certificate.
                    var certificate = new Certificate(error.Url, error.Certificate);
                    
                    if (certificateHandler(certificate))
                    {
                        handled = true;
                        // Handle the trusted certificate
                        handler.Proceed();
                    }
                    else
                    {
                        handler.Cancel();
                    }
                }
                else
                {
                    handler.Cancel();
                }
                
                // Both refusal paths cancel the load and then raise Navigated with Failure,
                // reusing the last recorded navigation event, source and URL.
                if (!handled)
                {
                    
                    // If the certificate is not trusted, let's treat this as a "navigating" is was never handled
                    SendNavigated(new Xamarin.Forms.WebNavigatedEventArgs(_renderer._lastNavigationEvent, _renderer._lastSource, _renderer._lastUrl, Xamarin.Forms.WebNavigationResult.Failure));
                }
            }
        }
    }
}
