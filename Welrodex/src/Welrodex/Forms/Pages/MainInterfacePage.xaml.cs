/*
 * Shows the app's main screen as a single web view. On the first appearance it picks a background
 * image, loads the category list and renders HTML chosen by the application type. It also
 * subscribes to app suspend and resume events, which pause and resume media and slides inside the
 * page through JavaScript. Hardware back presses and page disappearance are likewise forwarded to
 * JavaScript, so navigation inside the main screen is handled by the web content.
 */
using WELRODEX.Utilities;
using WELRODEX.WebViews;
using WELRODEX.WebViews.RazorViews;
using WELRODEX.WebViews.RazorViews.Models;
using WELRODEX.Forms.Components;
using Xamarin.Forms;
using XLabs.Platform.Mvvm;
using XLabs.Platform.Services;
using System;
using System.Threading.Tasks;
using Plugin.Settings;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Rg.Plugins.Popup.Services;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Mvvm;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms;
using XLabs.Platform.Services;
using XLabs.Platform.Device;
using Xamarin.Forms.Maps;
using WELRODEX.Utilities;
using WELRODEX.Data;
using WELRODEX.Data.Lib;
using WELRODEX.Settings;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services;
using HtmlAgilityPack;
using WELRODEX.Dynamic;
using WELRODEX.WebViews;

namespace WELRODEX.Forms.Pages
{
	public partial class MainInterfacePage : GenericInterfacePage
	{
		/// <summary>
		/// Supplies the XAML web view to the base class, so shared helpers and the JavaScript calls
		/// here target MainWebView.
		/// </summary>
		protected override InterfaceWebView WebView {
			get { 
				return MainWebView; 
			}
		}

		public MainInterfacePage ()
		{
			InitializeComponent ();
			SetUpNavBar();
            // iOS gets 20 units of top padding and Android none; other platforms keep the default.
            switch (Xamarin.Forms.Device.RuntimePlatform)
			{ 
				case Device.Android:
					this.Padding = new Thickness(0,0,0,0);
					break;
				case Device.iOS:
					this.Padding = new Thickness(0,20,0,0);
					break;
			}
		}

		/// <summary>
		/// Guards the HTML load and event subscriptions so they run once per page instance,
		/// although OnAppearing fires every time the page returns to view; it is set only after
		/// loading finishes.
		/// </summary>
		bool initiated;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
			NavigationPage.SetHasNavigationBar(this, false);

			if (!initiated)
			{
				await LoadMainContentOnWebView();
				initiated = true;

				var xFormsApp = XLabs.Ioc.Resolver.Resolve<IXFormsApp>();
				if (xFormsApp != null)
				{
					xFormsApp.Closing += (o, e) =>
					{
					};
					xFormsApp.Error += (o, e) =>
					{
					};
					xFormsApp.Initialize += (o, e) =>
					{
					};
					xFormsApp.Resumed += (o, e) =>
					{
					};
					xFormsApp.Rotation += (o, e) =>
					{
					};
					xFormsApp.Startup += (o, e) =>
					{
					};
                    // On suspension, media playback and slides are paused; on resume, media
                    // restarts, the user's font size is reapplied and slides resume. Resumed is
                    // subscribed twice and both handlers run.
                    xFormsApp.Suspended += (o, e) =>
                    {
                        WebView.EvaluateJsOnWebView(Constants.JsFunctions.pauseMedia());
                        WebView.EvaluateJsOnWebView(Constants.JsFunctions.pauseOCATSlides());
                    };
                    xFormsApp.Resumed += (o, e) =>
					{
						WebView.EvaluateJsOnWebView(Constants.JsFunctions.resumeMedia());
                        WebView.EvaluateJsOnWebView(Constants.JsFunctions.setGlobalFontSize(WelrodexShared.UserFontSize));
                        WebView.EvaluateJsOnWebView(Constants.JsFunctions.resumeOCATSlideFromBackground());
                    };
				}

			}
		}

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Leaving the page pauses media and slides the same way as app suspension.
            WebView.EvaluateJsOnWebView(Constants.JsFunctions.pauseMedia());
            WebView.EvaluateJsOnWebView(Constants.JsFunctions.pauseOCATSlides());
        }

        protected override bool OnBackButtonPressed()
		{
			WebView.EvaluateJsOnWebView(Constants.JsFunctions.doBackButtonPressed());
			// Returning true consumes the hardware back press; the web page's back handler decides
			// what happens instead.
			return true;
		}

		protected void ExecBackButton(bool preventNative)
		{
			WebView.EvaluateJsOnWebView(Constants.JsFunctions.doBackButtonPressed());
		}

		protected override void SetUpNavBar()
		{
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);
		}

        async Task LoadMainContentOnWebView()
		{
			var backgroundImage = string.Empty;
			// A role-specific background is used only when content is filtered by roles and a role
			// is stored; otherwise a general random image is used.
			if(ApplicationSettings.FilterContentByRoles 
				&& !string.IsNullOrEmpty(UserSettings.CurrentlySelectedRoleId) 
				&& !Guid.Parse(UserSettings.CurrentlySelectedRoleId).Equals(Guid.Empty))
			{
				backgroundImage = await HtmlResourcesHelper.GetRandomBackgroundImageForRole(Guid.Parse(UserSettings.CurrentlySelectedRoleId));
			}
			else
			{
				backgroundImage = await HtmlResourcesHelper.GetRandomBackgroundImage();				
			}

            var viewModel = new MainViewModel();

            viewModel.CategoryList = await CategoryLib.GetCategoriesAsync();

            viewModel.BackgroundImageFile = backgroundImage;

			var mainViewString = string.Empty;


            // Counted for every load, whatever the app type, and decremented by RoleSelectionPage
            // before it opens a new main screen.
            HtmlResourcesHelper.activeNumberOfInterfaces++;
			// Only the Reference view receives the model with categories and background. The other
			// two views are generated without a model. An unlisted app type leaves the HTML empty.
			switch (ApplicationSettings.AppType)
			{
				case ApplicationSettings.ApplicationType.Reference:
					var mainView = new MainView { Model = viewModel };
					mainViewString = mainView.GenerateString();
					break;
				case ApplicationSettings.ApplicationType.LearningCourse:
					var learningCourseMainView = new LearningCourseMainView();
					mainViewString = learningCourseMainView.GenerateString();
					break;
				case ApplicationSettings.ApplicationType.Tabs:
					var tabbedView = new TabbedInterfaceView();
					mainViewString = tabbedView.GenerateString();
					break;
			}
			var baseUrl = App.installer.InstallLocation;
			if (WelrodexShared.IsAndroid)
			{
				// Same base URL rule as the role page: on Android, relative resources resolve
				// against a file URL of the install location.
				baseUrl = "file://" + baseUrl + "/";
			}

			this.WebView.Source = new HtmlWebViewSource { Html = mainViewString, BaseUrl = baseUrl };
		}

        
	}
}
