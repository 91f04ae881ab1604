/*
 * Shows a tutorial as generated HTML in a web view and marks it as viewed. The HTML is built once,
 * on first appearance, from a slides or page-swipe model or from a videos view. Links are checked
 * as the web view navigates to them. An "edivo" or "app" link whose action is CloseTutorials is
 * cancelled and closes the page in one of three ways: by popping the modal, by popping it from the
 * stack, or by moving on to a next page chosen from the settings.
 */
using WELRODEX.Data.Models;
using WELRODEX.Forms.Components;
using WELRODEX.Utilities;
using WELRODEX.WebViews;
using WELRODEX.WebViews.RazorViews;
using WELRODEX.WebViews.RazorViews.Models;
using Xamarin.Forms;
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
	public partial class TutorialPage : ContentPage
	{
		WELRODEX.Data.Models.Tutorial SourceTutorial { get; set;}
        public TutorialsViewModel TutorialsViewModel { get; set;}
		public bool loadsMainViewOnExit;
		public bool presentedModally;
        /// <summary>
        /// Set only after the first load finishes, so later appearances keep the content already in
        /// the web view.
        /// </summary>
        bool initialized;


		public TutorialPage ()
		{
			InitializeComponent ();
            SetUpNavBar();
			switch(Xamarin.Forms.Device.RuntimePlatform)
			{ 
				case Device.Android:
					this.Padding = new Thickness(0,0,0,0);
					break;
				case Device.iOS:
					this.Padding = new Thickness(0,20,0,0);
					break;
			}
		}

		public TutorialPage(bool popOnOK = false) : this()
		{
			this.presentedModally = popOnOK;
		}

		/// <summary>
		/// Passes true, so a page built from a tutorial always counts as presented modally;
		/// loadsMainViewOnExit then decides whether CloseTutorials pops the modal or moves on.
		/// </summary>
		public TutorialPage(WELRODEX.Data.Models.Tutorial tutorial) : this(true)
		{
			this.SourceTutorial = tutorial; 
			this.TutorialsViewModel = tutorial.TutorialsViewModel;
			this.loadsMainViewOnExit = tutorial.loadsMainViewOnExit;
		}

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if(!initialized)
            {
                await LoadTutorialContentOnWebView();
                initialized = true;
            }
            // The viewed flags are set on every appearance, not only the first, and the tutorial
            // record is saved each time.
            UserSettings.TutorialViewedOnce = true;
            if(SourceTutorial != null)
            {
                SourceTutorial.TutorialIsViewed = true;
                await SourceTutorial.UpdateAsync();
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
				case "edivo":
				case "app":
					var iQuest = urlAddress.IndexOf("?", StringComparison.Ordinal);
					// A "?" at position 0 is not treated as the start of a query, so the whole
					// address becomes the action.
					var action = iQuest > 0 ? urlAddress.Substring(0, iQuest) : urlAddress;

					switch(action)
					{
						case "CloseTutorials":
							// Only this action cancels navigation; every other link and every
							// other scheme loads in the web view as usual.
							e.Cancel = true;

							// A modal tutorial that doesn't lead on simply closes. One that leads
							// on picks its next page in this order: the instructions page, the
							// role selection page, then the main interface.
							if (presentedModally & !loadsMainViewOnExit)
							{
								await this.Navigation.PopModalAsync();						
							}
							else if(loadsMainViewOnExit)
							{
								//if there is an instructions page - go there
                                if (!string.IsNullOrEmpty(ApplicationSettings.HelpPageLocation) && ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference && !ApplicationSettings.UseXamarinFormsInterface)
								{
									var instructionsPage = new InstructionsPage();
									await this.Navigation.PushAsync(instructionsPage);
								}
								else if(ApplicationSettings.FilterContentByRoles && ApplicationSettings.UseRoleSelectionPage)
								{
									var roleSelectionPage = new RoleSelectionPage();
									await this.Navigation.PushAsync(roleSelectionPage);
								}
								else
								{
                                    if (ApplicationSettings.UseXamarinFormsInterface)
                                    {
                                        // In the Forms interface the main page goes to
                                        // App.LoadCompletePage instead of being pushed onto this
                                        // page's stack.
                                        var mainPage = await App.GetMainInterfacePage();
                                        App.LoadCompletePage(mainPage, false);
                                    }
                                    else 
                                    {
                                        var mainPage = new MainInterfacePage();
                                        await this.Navigation.PushAsync(mainPage);
                                    }
									
								}
							}
							else
							{
								await this.Navigation.PopAsync();						
							}
							break;

					}
					break;
			}
		}

		public void SetUpNavBar()
		{
			NavigationPage.SetHasBackButton(this, false);
			NavigationPage.SetHasNavigationBar(this, false);
		}

        public async Task LoadTutorialContentOnWebView()
        {
            var tutorialHtml = string.Empty;
            var sourceFileFolder = SourceTutorial != null ? SourceTutorial.ResourceFolderFullPath : string.Empty;
            // Without a source tutorial, the folder is empty and the type comes from the
            // application settings.
            var type = SourceTutorial != null ? SourceTutorial.Type : ApplicationSettings.TutType;

            switch (type)
            {
                case TutorialType.Slides:
                case TutorialType.PageSwipe:
                    // Slides and PageSwipe share one view. A model already set on the page is
                    // reused, and a model is loaded from the tutorial's folder only when none is
                    // set.
                    var tutorialsViewModel = this.TutorialsViewModel ?? await TutorialsViewModel.GetModelForSourceFolder(sourceFileFolder);
                    var tutorialView = new TutorialView { Model = tutorialsViewModel };
                    tutorialHtml = tutorialView.GenerateString();
                    break;
                case TutorialType.Videos:
                    var tutorialVideosView = new TutorialVideoView();
                    tutorialHtml = tutorialVideosView.GenerateString();
                    break;
            }

            var baseUrl = App.installer.InstallLocation;
            if (WelrodexShared.IsAndroid)
            {
                baseUrl = "file://" + baseUrl + "/";
            }

            this.TutorialWebView.Source = new HtmlWebViewSource { Html = tutorialHtml, BaseUrl = baseUrl };
        }
	}
}
