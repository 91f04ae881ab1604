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

        protected async void WebViewOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                var url = e.Url;
                // Any exception, including one from awaiting a null result when there is no
                // handler, is swallowed and leaves Cancel at its default, so navigation goes
                // ahead.
                var interceptResult = await NotesWebView.ClientHandler?.InterceptClientRequest(url);
                e.Cancel = interceptResult;
            }
            catch (Exception)
            {
            }
        }

        protected void WebViewOnNavigated(object sender, WebNavigatedEventArgs e)
        {
        }
    }
}
