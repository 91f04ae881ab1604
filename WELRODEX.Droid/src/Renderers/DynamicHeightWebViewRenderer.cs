/*
 * Makes a DynamicHeightWebView follow the height of its loaded content. When a page finishes
 * loading, the client polls ten times and sets the element's HeightRequest to the WebView's
 * ContentHeight whenever they differ. The waits between polls double after every third attempt.
 * Renderer and client share ResizePromise: the element's OnResizingCancel event and Dispose cancel
 * it, which ends polling at the next check, and each page load replaces it with a fresh source.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using WELRODEX.Forms;
using WELRODEX.Forms.Components;
using WELRODEX.WebViews;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System;

namespace WELRODEX.Droid.Renderers
{
    public class DynamicHeightWebViewRenderer : InterfaceWebViewRenderer
    {
        /// <summary>
        /// Null when the element is not a DynamicHeightWebView; the client reads it through _owner
        /// at every page finish, and a null value means no resizing.
        /// </summary>
        private DynamicHeightWebView _xwebView;
        private global::Android.Webkit.WebView _webView;
        private DynamicHeightWebViewClient _client;

        public DynamicHeightWebViewRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            // The base renderer installs its own client first; the one set below replaces it.
            base.OnElementChanged(e);

            var oldView = e.OldElement as DynamicHeightWebView;
            if (oldView != null)
                oldView.OnResizingCancel -= HandleResizingCancel;

            _xwebView = e.NewElement as DynamicHeightWebView;
            _webView = Control;

            // The cancel event is hooked after the client exists, so HandleResizingCancel always
            // has a _client to cancel.
            if (e.NewElement != null)
            {
                var clientHandler = ((InterfaceWebView)e.NewElement).ClientHandler;
                _client = new DynamicHeightWebViewClient(clientHandler, this);

                Control.SetWebViewClient(_client);

                ((DynamicHeightWebView)e.NewElement).OnResizingCancel += HandleResizingCancel;
            }
            

            // Reloading under the new client makes OnPageFinished fire, which starts the resize
            // loop.
            _webView.Reload();
        }

        private void HandleResizingCancel(object sender, object args)
        {
            // TrySetCanceled does nothing if the promise is already completed or cancelled.
            _client.ResizePromise.TrySetCanceled();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _xwebView != null)
                _xwebView.OnResizingCancel -= HandleResizingCancel;

            // Cancelling here also ends any resize loop still running after the renderer is
            // disposed.
            if (_client != null)
                _client.ResizePromise.TrySetCanceled();

            base.Dispose(disposing);
        }

        private class DynamicHeightWebViewClient : WelrodexWebViewClient
        {
            /// <summary>
            /// Each loop reads this property on every pass, so cancelling the current promise stops
            /// every loop still running.
            /// </summary>
            public System.Threading.Tasks.TaskCompletionSource<bool> ResizePromise { get; private set; }

            private readonly DynamicHeightWebViewRenderer _owner;

            public DynamicHeightWebViewClient(IHtmlWebViewClientHandler clientHandler, InterfaceWebViewRenderer renderer) : base(clientHandler, renderer)
            {
                // _owner is null when the renderer is some other InterfaceWebViewRenderer, and
                // then no resizing happens.
                _owner = renderer as DynamicHeightWebViewRenderer;
                ResizePromise = new System.Threading.Tasks.TaskCompletionSource<bool>();
            }

            /// <summary>
            /// Being async void, the loop below continues after the WebView's callback returns.
            /// </summary>
            public async override void OnPageFinished(global::Android.Webkit.WebView view, string url)
            {
                base.OnPageFinished(view, url);

                ResizePromise = new System.Threading.Tasks.TaskCompletionSource<bool>(); // clear out the canceled status from possible navigation to other pages.

                var _xwebView = _owner?._xwebView;
                if (_xwebView != null)
                {
                    var resize = new Action(() =>
                    {
                        Console.WriteLine("doing DynamicHeightWebView resize");

                        // The 0.001 tolerance compares the element's double Height with the
                        // integer ContentHeight.
                        if(Math.Abs(_xwebView.Height - view.ContentHeight) > 0.001)
                        {
                            Console.WriteLine($"Height({_xwebView.Height}) is diffenrent than view.ContentHeight({view.ContentHeight}). Resizing...");
                            _xwebView.HeightRequest = view.ContentHeight;
                        }
                        else
                        {
                            Console.WriteLine($"Height({_xwebView.Height}) is the same as view.ContentHeight({view.ContentHeight}). Skipping rezise...");
                        }
                    });

                    var attempt = 0;
                    var interval = 100;
                    var maxAttmepts = 10;

                    while (attempt < maxAttmepts)
                    {
                        // Checked before each resize, so a cancel takes effect within one wait.
                        if (ResizePromise.Task.IsCanceled)
                            break;

                        try
                        {
                            resize();
                        }
                        catch (Exception ex)
                        {
                            // This happens when we are loading content on a page that the user has navigated away from. 
                            // Just kill the resizing loop, no issue here.
                            break;

                        }

                        await System.Threading.Tasks.Task.Delay(interval);

                        attempt++;
                        // The interval doubles after attempts 3, 6 and 9, giving waits of 100,
                        // 100, 100, 200, 200, 200, 400, 400, 400 and 800 ms, about 2.9 s over ten
                        // resizes.
                        interval += attempt % 3 == 0 ? interval : 0;
                    }
                }
            }
        }

    }
}
