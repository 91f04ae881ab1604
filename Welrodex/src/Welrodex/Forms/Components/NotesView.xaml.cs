/*
 * Shows a Notes item in an embedded web view and lets the web view's client handler decide, link
 * by link, whether navigation is cancelled. The page source is set only when the binding context
 * becomes a Notes object with a non-empty absolute source.
 */
using WELRODEX.Data.Models;
using System;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public partial class NotesView : ContentView
    {
        public NotesView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The exact type match means a Notes subclass or any other context leaves the current
            // page unchanged.
            if ((BindingContext != null) && (BindingContext.GetType() == typeof(Notes)))
            {
                Notes notes = (Notes)BindingContext;

                if (!string.IsNullOrEmpty(notes.AbsoluteNotesSource)) 
                {
                    NotesWebView.PageSource = notes.AbsoluteNotesSource;
                }
            }
        }

        private string approvedUrl;

        protected async void WebViewOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            var url = e.Url;
            if (approvedUrl != null && url == approvedUrl)
            {
                approvedUrl = null;
                return;
            }
            var handler = NotesWebView.ClientHandler;
            var webView = sender as WebView;
            // With no handler the navigation goes ahead.
            if (handler == null || webView == null)
            {
                return;
            }
            e.Cancel = true;
            var interceptResult = false;
            try
            {
                // Any exception from the handler is swallowed, so navigation goes ahead.
                interceptResult = await handler.InterceptClientRequest(url);
            }
            catch (Exception)
            {
            }
            if (!interceptResult)
            {
                approvedUrl = url;
                webView.Source = url;
            }
        }

        protected void WebViewOnNavigated(object sender, WebNavigatedEventArgs e)
        {
        }
    }
}
