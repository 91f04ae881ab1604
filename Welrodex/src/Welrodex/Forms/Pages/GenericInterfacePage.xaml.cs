/*
 * Hosts an InterfaceWebView declared in XAML and loads the page source given at construction into
 * it. The web view is wired in the constructor, or on the first appearance if the XAML field was
 * not ready yet. Sources starting with "http" count as external: the page stays in loading state
 * until the first navigation completes, then the loading popup is dismissed by repeated attempts.
 * For local content, each navigation request goes to the web view's client handler, which decides
 * whether to cancel it. When ClearMemoryOnBackground is set, the web view is blanked while the app
 * is in the background and reloaded when it returns.
 */
using WELRODEX.Constants;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using Newtonsoft.Json;
using PCLStorage;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WELRODEX.Forms.Components;
using WELRODEX.Installation;
using WELRODEX.Utilities;
using WELRODEX.WebViews;
using XLabs.Ioc;
using WELRODEX.Settings;
using WELRODEX.Abstractions;
using WELRODEX.WebViews.Constants;

namespace WELRODEX.Forms.Pages {
	/// <summary>
	/// Generic page to display webviewed-content. Typically does not support android/ios refresh
	/// except for interactive linkviews, in which it does.
	/// </summary>
	public partial class GenericInterfacePage : BackgroundImagePage {
		/// <summary>
		/// Becomes true once InitializeWebView has wired the web view; OnAppearing keeps retrying
		/// while it is false.
		/// </summary>
		protected bool initialized;
		protected string _pageSource;
		/// <summary>
		/// Set after the first completed navigation of an external source, so later appearances
		/// dismiss any leftover loading popup without waiting for another Navigated event.
		/// </summary>
		private bool _externalPageLoadedOnce = false;

		public string PageSource {
			get {
				return _pageSource;
			}
		}

		public bool ClearMemoryOnBackground { get; set; }

		public bool PageSourceIsExternal {
			get{
				return (!string.IsNullOrEmpty(this.PageSource)) && this.PageSource.StartsWith("http");
			}
		}

		public GenericInterfacePage () : base() {
			InitializeComponent ();
			ClearValue (Xamarin.Forms.Internals.NameScope.NameScopeProperty); // Xamarin.Forms 5 shares one name scope across XAML levels: a derived page's XAML names its own MainWebView
			// assign the binding context for the page to itself to allow for binding of the element
			this.BindingContext = this;

			SetUpNavBar();
		}

		public GenericInterfacePage(string src) : this() {
			
			_pageSource = src;
			// Keeps any loading state already set and turns it on for external sources;
			// WebViewOnNavigated clears it later.
			this.IsLoading = this.IsLoading || this.PageSourceIsExternal;

			initialized = InitializeWebView ();
		}

		protected override async void OnAppearing() {
			// Yields first, so the rest runs as a continuation after the current call has
			// returned.
			await Task.Yield();
			base.OnAppearing ();

			if (!initialized) {
				initialized = InitializeWebView ();
			}

			if (_externalPageLoadedOnce) {
				await BruteForceDismissLoadingPopup ();
			}

			if (this.ClearMemoryOnBackground) {
				// Removing the handlers before adding them keeps exactly one subscription per
				// handler, even though the page can appear many times.
				try {
					App.Instance.OnBackgroundEnter -= this.OnClearMemoryOnBackgroundEnter;
					App.Instance.OnBackgroundLeave -= this.OnClearMemoryOnBackgroundLeave;
				} catch (Exception e) {
				}

				App.Instance.OnBackgroundEnter += this.OnClearMemoryOnBackgroundEnter;
				App.Instance.OnBackgroundLeave += this.OnClearMemoryOnBackgroundLeave;
			}
		}

		public void OnClearMemoryOnBackgroundEnter(object sender, EventArgs args) {
			// The current source is saved first because replacing it with about:blank discards it,
			// and the leave handler only calls Reload.
			this.WebView.PendingResorationSource = this.WebView.Source;
			this.WebView.Source = "about:blank";
			this.WebView.ClearAllMemory ();
		}

		public async void OnClearMemoryOnBackgroundLeave(object sender, EventArgs args) {
			await this.WebView.Reload ();
		}

		protected override async void OnDisappearing() {
            App.Instance.OnBackgroundEnter -= this.OnClearMemoryOnBackgroundEnter;
            App.Instance.OnBackgroundLeave -= this.OnClearMemoryOnBackgroundLeave;
            PauseAllMedia();
            base.OnDisappearing();
		}

		/// <summary>
		/// Called from OnDisappearing; does nothing when no web view is bound, for example after
		/// Dispose.
		/// </summary>
		public void PauseAllMedia() {
			if (this.WebView == null) {
				return;
			}
			this.WebView.EvaluateJsOnWebView (JsFunctions.pauseMedia ());
		}

		public void UnmuteAllMedia() {
			if (this.WebView == null) {
				return;
			}
			this.WebView.EvaluateJsOnWebView (JsFunctions.unmuteMedia ());
		}

		public virtual void Dispose() {
			App.Instance.OnBackgroundEnter -= this.OnClearMemoryOnBackgroundEnter;
			App.Instance.OnBackgroundLeave -= this.OnClearMemoryOnBackgroundLeave;
			if (WebView != null) {
				WebView.PageSource = string.Empty;
			}
			// After this, WebView returns null, so the media helpers become no-ops.
			this.MainWebView = null;
		}

		/// <summary>
		/// Subclasses can override this to supply another web view; all web view access in this
		/// class goes through it.
		/// </summary>
		protected virtual InterfaceWebView WebView {
			get { 
				return this.MainWebView;  // name set in xaml
			}
		}

		/// <summary>
		/// Returns false without side effects when the XAML web view is missing, so initialized
		/// stays false. An empty source leaves the web view's existing PageSource untouched.
		/// </summary>
		protected bool InitializeWebView() {

			// check that the binding was setup correctly
			if (this.WebView == null) {
				return false;
			}

			if (!string.IsNullOrEmpty (_pageSource)) {
				this.WebView.PageSource = _pageSource;
			}

			this.WebView.DisplayAlert = this.DisplayAlert;
			this.WebView.DisplayAlertDialog = this.DisplayAlert;
			this.WebView.genericInterfacePage = this;

			return true;
		}

		protected async void WebViewOnNavigating (object sender, WebNavigatingEventArgs e) {

			// The handler's answer below overwrites these cancellations for local pages, so they
			// only stand when that call throws.
			if (e.Url.StartsWith("http")) {
				e.Cancel = true;
			}
			if (e.Url.StartsWith("javascript")) {
				e.Cancel = true;
			}

			// External pages may navigate anywhere, which undoes the cancellations above.
			if (this.PageSourceIsExternal) {
				e.Cancel = false;
				return;
			}

			try{
				string url = e.Url;
				bool result = await this.WebView.ClientHandler?.InterceptClientRequest(url);
				e.Cancel = result;
			} catch (Exception ex) {
				// we don't want the page request to be hung for exceptions
				// just swallow the exception
			}
		}

		protected async void WebViewOnNavigated(object sender, WebNavigatedEventArgs e) {
			if (this.PageSourceIsExternal) {
				await this.BruteForceDismissLoadingPopup ();
				this._externalPageLoadedOnce = true;
			}
		}
			

		/// <summary>
		/// WebView pages can callback from js too quickly for the xamarin ui to keep up
		///.Wait() from the js side will stall the main thread (trying to update ui, and the ui thread itself)
		/// Fire and forget from the js side will end up running in reverse order
		/// while queueing from the c# side is nextish to impossible for some reason.
		/// 
		/// This duplicates the InternalDismissLoadingPopUp function but attempts to
		/// brute force the loudingpopup to dismiss in a case where the ui is busy.
		/// </summary>
		private async Task BruteForceDismissLoadingPopup () {
			// A single pass clears the loading state, then pops the top popup without animation if
			// any popup is open. The short yields and delays let the UI process between the steps.
			Func<Task> dismissFunc = async () => {
				await Task.Yield();
				await Task.Delay(5);
				await this.SetIsLoadingAsync(false, true);
				await Task.Yield();
				await Task.Delay(5);
				try{	
					if (PopupNavigation.Instance.PopupStack.Any()) {
						await this.Navigation.PopPopupAsync(false);
					}
				} catch (Exception e) {

				}
			};

			// i like 5, but 2 is probably sufficient (but lets be safe)
			for (int i = 0; i < 5; i++){
				// Five passes 100 ms apart, with at least 5 × (5 + 5 + 100) = 550 ms of delay in
				// total. Each pass pops at most one popup, whoever opened it.
				await dismissFunc ();
				await Task.Delay (100);
			}

		}
	}
}
