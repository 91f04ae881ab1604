using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Platform.Services;
using XLabs.Ioc;
using XLabs.Platform.Device;
using Rg.Plugins.Popup.Services;
using WELRODEX.Data;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using Plugin.Media.Abstractions;
using Plugin.Media;
using WELRODEX.Dynamic;
using Xamarin.Forms.Maps;
using XLabs.Platform.Mvvm;
using WELRODEX.WebViews;
using WELRODEX.WebViews.RazorViews;
using WELRODEX.Data.Lib;
using WELRODEX.WebViews.RazorViews.Models;
using Newtonsoft.Json.Converters;
using WELRODEX;
using HtmlAgilityPack;
using WELRODEX.Data.Models;
using Newtonsoft.Json;
using WELRODEX.Forms.Components;
using Command = Xamarin.Forms.Command;

namespace WELRODEX.Forms.Pages
{
	public partial class RoleSelectionPage : ContentPage
	{
        /// <summary>
        /// Role id stored when the page was built; it stays Guid.Empty if the stored setting is
        /// missing or not a valid Guid.
        /// </summary>
        Guid originalRoleId;
		private string selectedRoleId;
        private string SelectedRoleId
        {

            get{ return selectedRoleId; }
            // Each assignment recomputes RoleHasChanged. With no original role, any selection
            // counts as a change. Otherwise the ids are compared case-insensitively against the
            // Guid's lowercase hyphenated text, so "3F2A…" from the web page matches a stored
            // "3f2a…".
            set
            {
                selectedRoleId = value;
                if(originalRoleId.Equals(Guid.Empty))
                {
                    RoleHasChanged = true;
                    return;
                }
                if(selectedRoleId.ToLower().Equals(originalRoleId.ToString().ToLower()))
                {
                    RoleHasChanged = false;
                }
                else
                {
                    RoleHasChanged = true;
                }
            }
        }
        private bool roleHasChanged;
        public bool RoleHasChanged
        {
            get{ return roleHasChanged; }
            set
            {
                // Refreshes the Accept command only on a real change, so the toolbar item's
                // enabled state follows this flag; the command is null when ratings mode skipped
                // creating it.
                if(roleHasChanged != value)
                {
                    roleHasChanged = value;
                    if(acceptButtonCommand != null)
                    {
                        acceptButtonCommand.ChangeCanExecute();
                    }
                }
            }
        }

        ToolbarItem acceptButton;

        Command acceptButtonCommand;

		public RoleSelectionPage ()
		{
			InitializeComponent ();
            SetUpNavBar();
            // Runs after SetUpNavBar, so the Accept command exists before any role selection can
            // raise RoleHasChanged.
            Guid.TryParse(UserSettings.CurrentlySelectedRoleId, out originalRoleId);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
			// The picker HTML is rebuilt and reloaded each time the page appears, with a freshly
			// chosen background image.
			await LoadRoleSelectionContentOnWebView();
		}

        public void SetUpNavBar()
        {

			NavigationPage.SetHasBackButton(this, true);
			NavigationPage.SetHasNavigationBar(this, true);

			// In ratings mode no Accept button is added, so acceptance can only come from the web
			// page's "SaveRoleSelectionAndAccept" request.
			if (!ApplicationSettings.RolesAsRatings)
			{
				acceptButton = new ToolbarItem
				{
					Text = "Accept",
					Order = ToolbarItemOrder.Primary
				};

				acceptButtonCommand = new Command(
					(x) => OnAcceptTap(x),
					(x) =>
					{
						// Accept is enabled only while the selection differs from the role the
						// page started with.
						return RoleHasChanged;
					});
				acceptButton.Command = acceptButtonCommand;
				ToolbarItems.Add(acceptButton);
			}
        }
        async void WebViewOnNavigating(Object sender, WebNavigatingEventArgs e)
		{
			var url = e.Url;
			var splitUrl = url.Split(new string[] { "://" }, StringSplitOptions.RemoveEmptyEntries);
			var urlProtocol = splitUrl.Length > 0 ? splitUrl[0] : string.Empty;
			var urlAddress = splitUrl.Length > 1 ? splitUrl[1] : string.Empty;


			switch (urlProtocol)
			{
				case "app":
				case "edivo":
					e.Cancel = true;
					// The action is the text before "?" (here "SaveRoleSelection") and the
					// parameters are the '&'-separated text after it. A "?" at index 0 is not
					// treated as a separator.
					var iQuest = urlAddress.IndexOf("?", StringComparison.Ordinal);
					var action = iQuest > 0 ? urlAddress.Substring(0, iQuest) : urlAddress;
					var paramsArray = iQuest > 0 ? urlAddress.Substring(iQuest + 1).Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries) : null;

					switch(action)
					{
						case "SaveRoleSelectionAndAccept":
							// Only the first parameter is read; removing "RoleId=" leaves the bare
							// id, "abc" in the example. Setting it updates RoleHasChanged before
							// the accept runs.
							SelectedRoleId = paramsArray[0].Replace("RoleId=", string.Empty);
							await doAcceptButtonPressed();
							break;
						case "SaveRoleSelection":
							SelectedRoleId = paramsArray[0].Replace("RoleId=", string.Empty);
							break;

					}
					break;
				case "http":
				case "https":
					// Web links are cancelled so the picker page can never be replaced by a remote
					// site.
					e.Cancel = true;
					break;
			}
        }

        void WebViewOnNavigated(Object sender, WebNavigatedEventArgs e)
        {
            
        }

		async Task LoadRoleSelectionContentOnWebView()
		{
			var roleSelectionViewHtml = string.Empty;
			var backgroundImage = await HtmlResourcesHelper.GetRandomBackgroundImage();
			// Chooses the same mode as SetUpNavBar: a rating view or a role view, each given the
			// random background image as its model.
			if (ApplicationSettings.RolesAsRatings)
			{
				var rateSelectionView = new RateSelectionView { Model = backgroundImage };
				roleSelectionViewHtml = rateSelectionView.GenerateString();

			}
			else
			{
				var roleSelectionView = new RoleSelectionView { Model = backgroundImage };
				roleSelectionViewHtml = roleSelectionView.GenerateString();
			}			

			var baseUrl = App.installer.InstallLocation;
			if (WelrodexShared.IsAndroid)
			{
				baseUrl = "file://" + baseUrl + "/";
			}

			this.RoleWebView.Source = new HtmlWebViewSource { Html = roleSelectionViewHtml, BaseUrl = baseUrl };
		}

        protected async void OnAcceptTap(object sender)
        {
            await doAcceptButtonPressed();
        }

        async Task doAcceptButtonPressed()
        {
            // Does nothing until a role has been selected.
            if(!string.IsNullOrEmpty(SelectedRoleId))
            {
                // The setting is saved before preparing category views, which presumably read the
                // current role.
                UserSettings.CurrentlySelectedRoleId = this.SelectedRoleId;
                
                var nativeOperations = XLabs.Ioc.Resolver.Resolve<WELRODEX.Abstractions.INativeOperations>();
                nativeOperations.NetworkActivityIndicator = true;
                // Reference apps skip preparing initial category views; the activity indicator is
                // shown only around that work.
                if(ApplicationSettings.AppType != ApplicationSettings.ApplicationType.Reference)
                {
                    await HtmlResourcesHelper.PrepareInitialCategoryViews(App.installer.InstallLocation);
                }
                nativeOperations.NetworkActivityIndicator = false;

                // Reads the field directly. A changed role rebuilds the main interface; an
                // unchanged one just returns to the previous page.
                if(roleHasChanged)
                {
                    await GoToMainScreen();
                }
                else
                {
                    await this.Navigation.PopAsync(); 
                }


            }
        }

		async Task GoToMainScreen()
		{
            // Balances the increment made when MainInterfacePage loads its content, since a new
            // main interface is about to be created.
            HtmlResourcesHelper.activeNumberOfInterfaces--;

			// Either replaces the app's page through App, or pushes a new MainInterfacePage onto
			// this page's navigation stack.
			if (ApplicationSettings.UseXamarinFormsInterface)
			{
				var page = await App.GetMainInterfacePage();
				App.LoadCompletePage(page, false);
			}
            else
            {
                var mainPage = new MainInterfacePage();
                await this.Navigation.PushAsync(mainPage);
            }
		}

		
	}

	public partial class NavigationWebViewPage : ContentPage
	{
		/// <summary>
		/// Starting URL, kept so a failed load can be opened outside the app.
		/// </summary>
		private string url;
        /// <summary>
        /// Set on the first failed navigation and never cleared, so each page instance prompts at
        /// most once.
        /// </summary>
        bool navigationFailedPromptIsDisplayed;
        Command backButtonCommand;
        Command reloadButtonCommand;
        Command forwardButtonCommand;
		void WebViewOnNavigating(Object sender, WebNavigatingEventArgs e)
		{
			// Shown on every navigation start; hidden again in WebViewOnNavigated unless the load
			// fails the first time.
			LoadingLabel.IsVisible = true;
		}

		protected bool CertificateIsTrusted(WELRODEX.Abstractions.ICertificate certificate)
		{
			// Used as the web view's unknown-certificate callback and answers false for every
			// certificate.
			return false;
		}
        async void WebViewOnNavigated(Object sender, WebNavigatedEventArgs e)
        {
            // Refreshing these flags re-evaluates the Back and Forward commands so their toolbar
            // items enable or disable with the history.
            BackButtonIsActive = NavigationWebView.CanGoBack;
            ForwardButtonIsActive =  NavigationWebView.CanGoForward;
            if(e.Result == WebNavigationResult.Failure && !navigationFailedPromptIsDisplayed) // some ill afeterterms web pages were continuously prompting to leave this one, this was to prevent that behavior.
            {
                navigationFailedPromptIsDisplayed = true;
                await PromptForExternalDisplayOfUrl();
                return;
            }
            LoadingLabel.IsVisible = false;
        }
        async Task PromptForExternalDisplayOfUrl()
        {
            var doOnceOption = "Do Once";
            var doAlwaysOption = "Do Always";
            var goBackOption = "Go Back";

            // "Go Back" is the cancel button. Dismissing the sheet returns neither option, so it
            // behaves like Go Back.
            var selectedOption = await DisplayActionSheet("Navigation Failed. Open page externally?", goBackOption, null, doOnceOption, doAlwaysOption);
            if(doAlwaysOption.Equals(selectedOption))
            {
                // "Do Always" also stores a user setting so that later web links open externally.
                UserSettings.LaunchAllWebLinksExternally = true; 
            }
            if(doOnceOption.Equals(selectedOption) || doAlwaysOption.Equals(selectedOption))
            {
                var nativeOps = XLabs.Ioc.Resolver.Resolve<WELRODEX.Abstractions.INativeOperations>();
                // Opens the page's starting URL, not whatever page the view had navigated to.
                nativeOps.OpenUrlExternally(url);
            }
            // The page is popped whatever the choice, including after opening the link externally.
            await this.Navigation.PopAsync();
        }

        public NavigationWebViewPage ()
		{
			// This constructor sets no source and builds no toolbar commands.
			InitializeComponent ();
		}

        /// <summary>
        /// Passes false, so the authentication delegate stays enabled.
        /// </summary>
        public NavigationWebViewPage (string url) : this(url, false)
		{
			
		}

        public NavigationWebViewPage (string url, bool preventCertificateAuthentication)
        {
            InitializeComponent();
            SetUpNavBar();
            this.url = url;
            NavigationWebView.Source = url;
            // The authentication delegate is used unless the caller asked to prevent certificate
            // authentication.
            NavigationWebView. UseAuthenticationDelegate = !preventCertificateAuthentication;
            NavigationWebView.ShouldTrustUnknownCertificate = this.CertificateIsTrusted;
            LoadingLabel.BackgroundColor = WELRODEX.Dynamic.DynamicStyles.NavBarBackgroundColor;
            LoadingLabel.TextColor = WELRODEX.Dynamic.DynamicStyles.NavBarTintColor;
            this.BackgroundColor = WELRODEX.Dynamic.DynamicStyles.NavBarBackgroundColor;
            navigationFailedPromptIsDisplayed = false;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void SetUpNavBar()
        {
            NavigationPage.SetHasBackButton(this, true);
            NavigationPage.SetHasNavigationBar(this, true);
            // Back and Forward carry CanExecute checks tied to the history flags. Reload has none,
            // so it is always enabled. The items are added in the order Back, Reload, Forward.
            backButtonCommand = new Command(
                (x) => OnBackTap(x),
                (x) =>
                {
                    return BackButtonIsActive;
                });
            reloadButtonCommand = new Command(
                (x) => OnReloadTap(x));
            forwardButtonCommand = new Command(
                (x) => OnForwardTap(x),
                (x) =>
                {
                    return ForwardButtonIsActive;
                });
            var backButton = new ToolbarItem
            {
                Text = "Back",
                IconImageSource = "carat-l-white.png",
                Order = ToolbarItemOrder.Primary,
                Command = backButtonCommand    
                
            };
            
            var reloadButton = new ToolbarItem
            {
                Text = "Reload",
                IconImageSource = "reload_icon_256.png",
                Order = ToolbarItemOrder.Primary,
                Command = reloadButtonCommand
            };
            var forwardButton = new ToolbarItem
            {
                Text = "Forward",
                IconImageSource = "carat-r-white.png",
                Order = ToolbarItemOrder.Primary,
                Command = forwardButtonCommand
            };

            ToolbarItems.Add(backButton);
            ToolbarItems.Add(reloadButton);
            ToolbarItems.Add(forwardButton);
		
        }
        protected void OnBackTap(object sender)
        {
            NavigationWebView.GoBack();
        }
        protected void OnReloadTap(object sender)
        {
            // Reloads by assigning the current URL again. This relies on Source being a
            // UrlWebViewSource, which the string assignment in the constructor produces.
            NavigationWebView.Source = (NavigationWebView.Source as UrlWebViewSource).Url;
        }
        protected void OnForwardTap(object sender)
        {
            NavigationWebView.GoForward();
        }
        private bool _backButtonIsActive;
        public bool BackButtonIsActive
        {
            get { return this._backButtonIsActive; }
            set
            { 
                // Only a real change refreshes the command, which re-reads this flag through its
                // CanExecute.
                if (this._backButtonIsActive != value)
                {
                    this._backButtonIsActive = value;
                    backButtonCommand.ChangeCanExecute();
                }
            }
        }
        private bool _forwardButtonIsActive;
        public bool ForwardButtonIsActive
        {
            get { return this._forwardButtonIsActive; }
            set
            { 
                // Same pattern as BackButtonIsActive, for the Forward item.
                if (this._forwardButtonIsActive != value)
                {
                    this._forwardButtonIsActive = value;
                    forwardButtonCommand.ChangeCanExecute();
                }
            }
        }
	}
}
