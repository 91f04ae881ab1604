/*
 * Menu page whose handlers open the privacy policy, tutorials, feedback, cached PDFs and
 * reminders. The feedback, cache and reminder handlers each look up the tutorial for their
 * feature. If that tutorial has not been viewed, it is pushed modally first, and then the feature
 * page is pushed with the tutorial attached. Reminders are rendered to an HTML file in the install
 * location before a RemindersPage displays that file.
 */
using System;

using Xamarin.Forms;

using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Constants;
using WELRODEX.Forms.Pages;
using WELRODEX.Utilities;
using WELRODEX.WebViews;
using WELRODEX.WebViews.RazorViews;
using WELRODEX.Abstractions;
using WELRODEX.Settings;

using XLabs.Ioc;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages{
	public partial class UtilitiesPage : BackgroundImagePage {
		public UtilitiesPage (){
			InitializeComponent ();

			// Without a configured location, the privacy policy entry is hidden entirely.
			if (String.IsNullOrEmpty(ApplicationSettings.PrivacyPolicyLocation)) {
				PrivacyPolicyButton.IsVisible = false;
			}
		}

		protected async void OnPPClicked (object sender, EventArgs e) {
			var privacyPolicyPage = new PrivacyPolicyPage () {
				Title = "Privacy Policy"
			};
			await this.Navigation.PushAsync (privacyPolicyPage);
		}

		protected async void OnTutorialsClicked (object sender, EventArgs e) {
			TutorialPage tp = new TutorialPage (true);
			// Wrapped in its own navigation page so the modal has a navigation bar.
			await this.Navigation.PushModalAsync (new WelrodexNavigationPage (tp));
		}

		protected  async void OnFeedbackClicked (object sender, EventArgs e){
			// Offline, the handler stops before any tutorial or page is shown.
			if (!WelrodexShared.ValidInternetConectionExists()) {
				await this.DisplayAlert("Offline", "Please connect to the internet to submit the feedback.", "OK");
				return;
			}

			Tutorial tut = await TutorialLib.GetTutorialForFrameworkFunctionalityAsync (FrameworkFunctionalityId.Feedback);
			// A null or already-viewed tutorial skips the modal; the feedback page is pushed right
			// after, without waiting for the tutorial to close.
			if (tut != null && tut.TutorialIsViewed == false) {
				await this.Navigation.PushModalAsync(new TutorialPage (tut));
			}

			FeedbackPage feedbackPage = new FeedbackPage (false){
				Tutorial = tut
			};
			await this.Navigation.PushAsync (feedbackPage);

		}

		protected async void OnCacheClicked (object sender, EventArgs e){
			var noa = XLabs.Ioc.Resolver.Resolve<INativeOperations>();
            // Only Android above API 22 asks for storage permission at runtime. A denial shows an
            // alert and stops; a grant makes sure the external directory exists. Other platforms
            // go straight on.
            if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi > 22) {
        		var canAccessStorage = await PermissionsManager.RequestStoragePermissionAsync();
				if (canAccessStorage) {
					noa.CheckAndCreateExternaDirectory ();
				} else {
					await this.DisplayAlert ("Permission Denied", "Access to the device storage is required to view the requested document. If you wish to view the cached document, permission must be given to the application to support this function.", "Ok");
					return;
				}
            }
			
			Tutorial tut = await TutorialLib.GetTutorialForFrameworkFunctionalityAsync (FrameworkFunctionalityId.ManageCache);
			if (tut != null && tut.TutorialIsViewed == false) {
				await this.Navigation.PushModalAsync(new TutorialPage (tut));
			}

			// Only .pdf files in the external storage path are listed.
			var files = await WelrodexShared.GetAllFileInfosInFolderByExtension (noa.ExternalStoragePath, "pdf");
			ManageCachePage mcp = new ManageCachePage (files){
				Tutorial = tut
			};
			await this.Navigation.PushAsync (mcp);
		}

		protected void OnRemindersClicked (object sender, EventArgs e){
			var calMan = XLabs.Ioc.Resolver.Resolve<ICalendarManager>();
			// All the page work runs inside the callback passed to RequestAccessAndDoAction, and
			// this handler itself returns at once.
			calMan.RequestAccessAndDoAction(async () => { 
				// A new Guid on every tap gives each render its own file, for example
				// "tempcache.reminders_<guid>.htm".
				var htmlFileName = "tempcache.reminders_" + Guid.NewGuid() + ".htm";

				var model = XLabs.Ioc.Resolver.Resolve<ICalendarManager>().GetReminderDisplayJson();
				var view = new ReminderView{ Model = model };
				var viewString = view.GenerateString();

				// Written into the install location; RemindersPage receives only the file name.
				await HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(viewString, htmlFileName, App.installer.InstallLocation);

				RemindersPage gip = new RemindersPage (htmlFileName);
				Tutorial tut = await TutorialLib.GetTutorialForFrameworkFunctionalityAsync (FrameworkFunctionalityId.Reminders);
				gip.Tutorial = tut;
				if (tut != null && tut.TutorialIsViewed == false) {
					await  this.Navigation.PushModalAsync(new TutorialPage (tut));
				}
				await this.Navigation.PushAsync (gip);
			});
		}
	}
}
