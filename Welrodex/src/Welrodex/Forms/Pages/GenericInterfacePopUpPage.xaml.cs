/*
 * A popup page that hosts an InterfaceWebView. It sets the page source and alert callbacks on the
 * view, and retries that setup on appearing if the view was not ready. It passes each navigation
 * URL to the view's client handler, whose result decides whether the navigation is cancelled.
 */
using WELRODEX.Forms.Components;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericInterfacePopUpPage : PopupPage
    {
        /// <summary>
        /// Stays false until InitializeWebView has found a WebView, so OnAppearing knows to retry
        /// the setup.
        /// </summary>
        protected bool initialized;
        protected virtual InterfaceWebView WebView => MainWebView;
        protected string _pageSource;

        public GenericInterfacePopUpPage()
        {
            InitializeComponent();

            BindingContext = this;
        }

        public GenericInterfacePopUpPage(string src)
            : this()
        {
            _pageSource = src;
            initialized = InitializeWebView();
        }

        protected override async void OnAppearing()
        {
            // The yield makes OnAppearing return to its caller before base.OnAppearing and the
            // setup run.
            await Task.Yield();

            base.OnAppearing();

            if (!initialized)
                initialized = InitializeWebView();
        }

        protected bool InitializeWebView()
        {
            // Returning false leaves the setup to be tried again on the next OnAppearing.
            if (WebView == null)
                return false;

            if (!string.IsNullOrEmpty(_pageSource))
                WebView.PageSource = _pageSource;

            WebView.DisplayAlert = DisplayAlert;
            WebView.DisplayAlertDialog = DisplayAlert;

            return true;
        }

        protected async void WebViewOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                var url = e.Url;
                var handled = await WebView.ClientHandler?.InterceptClientRequest(url);
                
                e.Cancel = handled;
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
