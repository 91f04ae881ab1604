/*
 * Backs an About page whose constructor chooses the shown name, icon and version, and whose button
 * handlers each open one feature. When MCM is enabled and a non-default course configuration is
 * installed, that configuration supplies the name, icon and version; otherwise only the shared app
 * name is set. The feedback, cache and reminders handlers share one order: look up the feature's
 * tutorial, show it modally if it hasn't been viewed yet, then push the feature page with the
 * tutorial attached. Rating and feedback stop with an alert when offline.
 */
using System;
using Xamarin.Forms;
using WELRODEX.Data.Models;
using WELRODEX.Utilities;
using WELRODEX.Data.Lib;
using WELRODEX.Constants;
using WELRODEX.Forms.Components;
using WELRODEX.Abstractions;
using XLabs.Ioc;
using WELRODEX.WebViews;
using System.IO;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
	public partial class LearningCourseAboutPage : AboutPage
	{
	    public LearningCourseAboutPage()
		{
			InitializeComponent ();
		    // A null or empty privacy policy location hides the button, so OnPPClicked can't be
		    // reached without one.
		    if (string.IsNullOrEmpty(Settings.ApplicationSettings.PrivacyPolicyLocation))
		    {
		        PrivacyPolicyButton.IsVisible = false;
            }
		    if (Settings.ApplicationSettings.UseMCM && !App.installer.Configuration.IsDefaultConfiguration)
		    {
		        var imageLocation = App.installer.Configuration.ConfigurationIconImageSource;
                IconImageSource = new FileImageSource {File = App.installer.Configuration.ConfigurationIconImageSource};
		        AppNameLabel.Text = App.installer.Configuration.DisplayTitle;
		        VersionLabelText = App.installer.Configuration.CurrentlyInstalledVersionLabel;
		        // The content version area is hidden only on this branch; the default branch
		        // leaves it as the markup defines it.
		        ContentVersionLabelArea.IsVisible = false;
            }
		    else
		    {
		        AppNameLabel.Text = WelrodexShared.AppName;
		    }
		}

	    protected async void OnDisclaimerClicked(object sender, EventArgs e)
	    {
            await Navigation.PushAsync(new DisclaimerPage {HideAcceptButton = true, SkipInstallations = true});
	    }

        protected async void OnPPClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PrivacyPolicyPage{Title = "Privacy Policy"});
        }
	    
        protected async void OnTutorialsClicked(object sender, EventArgs e)
        {
	        await Navigation.PushModalAsync(new WelrodexNavigationPage(new TutorialPage(true)));
        }

	    protected async void OnRateAppClicked(object sender, EventArgs e)
	    {
	        if (!WelrodexShared.ValidInternetConectionExists())
	        {
	            await DisplayAlert("Offline", "Rate App not available offline.", "OK");
	            return;
	        }
            INativeOperations no = Resolver.Resolve<INativeOperations>();
            // Only Android and iOS are handled; on any other platform the tap does nothing.
            if (WelrodexShared.IsAndroid)
            {
                no.LoadAppRatings();
            }
	        else if (WelrodexShared.IsIOS)
	        {
                var appStoreId = no.GetAppStoreId();
	            // A null store id means no store URL can be built, so the user is told and nothing
	            // opens.
	            if (appStoreId == null)
	            {
	                await DisplayAlert("Not Available", "Rate this app not currently available. Try again when the app is released.", "OK");
	                return;
	            }
	            var appStoreUrl = no.GetAppStoreUrl(appStoreId);
	            no.OpenUrlExternally(appStoreUrl);
	        }
	    }
	    protected async void OnFeedbackClicked(object sender, EventArgs e)
	    {
	        if (!WelrodexShared.ValidInternetConectionExists())
	        {
	            await DisplayAlert("Offline", "Please connect to the internet to submit the feedback.", "OK");
	            return;
	        }
	        var tut = await TutorialLib.GetTutorialForFrameworkFunctionalityAsync(FrameworkFunctionalityId.Feedback);

            // The tutorial is optional: when none exists or it was already viewed, the feedback
            // page still opens, possibly with a null Tutorial.
            if (tut != null && tut.TutorialIsViewed == false)
            {
                await Navigation.PushModalAsync(new TutorialPage(tut));
            }

            await Navigation.PushAsync(new FeedbackPage(false) { Tutorial = tut });
	    }
        protected async void OnCacheClicked(object sender, EventArgs e)
	    {
	        INativeOperations os = Resolver.Resolve<INativeOperations>();
            // Storage permission is requested only on Android API levels above 22; older Android
            // and other platforms go straight to the tutorial and file listing.
            if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi > 22)
	        {
	            if (await PermissionsManager.RequestStoragePermissionAsync())
	            {
	                os.CheckAndCreateExternaDirectory();
	            }
	            else
	            {
	                await DisplayAlert("Permission Denied", "Access to the device storage is required to access cached documents. If you wish to access the cached documents, permission must be given to the application to support this function.", "Ok");
	                // Returning here skips the tutorial and cache page entirely when permission is
	                // refused.
	                return;
	            }
            }
            var tut = await TutorialLib.GetTutorialForFrameworkFunctionalityAsync(FrameworkFunctionalityId.ManageCache);

	        if (tut != null && tut.TutorialIsViewed == false)
	        {
	            await Navigation.PushModalAsync(new TutorialPage(tut));
	        }

            // Only files with the pdf extension in the external storage folder are passed to the
            // cache page.
            var files = await WelrodexShared.GetAllFileInfosInFolderByExtension(os.ExternalStoragePath, "pdf");

	        await Navigation.PushAsync(new ManageCachePage(files) { Tutorial = tut });
	    }

	    protected void OnRemindersClicked(object sender, EventArgs e)
	    {
            // All the work runs inside the callback passed to the calendar manager, so the
            // reminder HTML is built only when that manager invokes it.
            Resolver.Resolve<ICalendarManager>().RequestAccessAndDoAction(async () =>
	        {
	            // The GUID makes each generated file name unique, so repeated opens never
	            // overwrite an earlier reminders file.
	            var htmlFileName = "tempcache.reminders_" + Guid.NewGuid() + ".htm";
	            var viewGenerator = new WebViews.RazorViews.ReminderView()
	                {
	                    Model = Resolver.Resolve<ICalendarManager>().GetReminderDisplayJson()
	                };
	            var html = viewGenerator.GenerateString();
                // The HTML must be written to the install location before RemindersPage is given
                // its file name.
                await HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(html, htmlFileName, App.installer.InstallLocation);
	            var page = new RemindersPage(htmlFileName);

	            var tut = await TutorialLib.GetTutorialForFrameworkFunctionalityAsync(FrameworkFunctionalityId.Reminders);
	            page.Tutorial = tut;
	            if (tut != null && tut.TutorialIsViewed == false)
	            {
                    await Navigation.PushModalAsync(new TutorialPage(tut));
                }
                await Navigation.PushAsync(page);
	        });
	    }
	}
}
