/*
 * Shows the bundled disclaimer HTML and, on the page's first appearance, runs first-time
 * installation before the Accept toolbar button works. If the app is not installed, it picks an
 * embedded configuration package or a download, checks the connection, resets user state and
 * installs content while it moves the progress bar. It then records the install state. Any failure
 * shows an alert and kills the app. Accept then routes to tutorials, role selection or the main
 * interface, in that order of priority.
 */
using System;
using System.Threading.Tasks;
using WELRODEX.Abstractions;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebViews.RazorViews.Models;
using XLabs.Ioc;
using Xamarin.Forms;

namespace WELRODEX.Forms.Pages
{
	public partial class DisclaimerPage : ContentPage
    {
        /// <summary>
        /// Created by SetUpNavBar with "Loading..." and no command; it gets its text and command
        /// only after installation and styling finish, so a tap before then does nothing.
        /// </summary>
        ToolbarItem acceptButton;
        bool initialized;
        /// <summary>
        /// Makes every later OnAppearing return at once, for example when the user navigates back
        /// to this page.
        /// </summary>
        bool appearedOnce;

        public DisclaimerPage ()
		{
			InitializeComponent ();
			this.SetUpDesclaimerView ();
        }

        public bool HideAcceptButton { get; set; }
        /// <summary>
        /// When true, OnAppearing skips installation, toolbar setup, styling and the debug
        /// auto-accept.
        /// </summary>
        public bool SkipInstallations { get; set; }
        
    
        protected override async void OnAppearing ()
		{
			base.OnAppearing ();

            if(this.appearedOnce == true)
            {
                return;
            }
            else
            {
                this.appearedOnce = true;
            }
         
           

            if (!this.initialized && !this.SkipInstallations)
            {

                this.SetUpNavBar ();

                // Set only when the configuration path has already booted the default
                // configuration; otherwise StyleApp runs once more after the install block.
                bool firstStyleApplied = false;


                if (await App.AppIsInstalled() == false)
                {
                    try
                    {
                        this.IsBusy = true;
                        // Yielding and a short delay give the UI loop a chance to process the
                        // IsBusy change before the install work starts.
                        await Task.Yield();

                        await Task.Delay(5);

                        // Empty when no embedded ETag is configured or no resource matches it; an
                        // empty id means configuration content must come from the server.
                        var embeddedDefaultConfigResourseId = string.IsNullOrEmpty(ApplicationSettings.EmbeddedDefaultConfigurationETag) ? string.Empty : WelrodexShared.GetFirstMatchingEmbeddedResourceIdentifier(ApplicationSettings.EmbeddedDefaultConfigurationETag + ".zip");

                        // Connection checks apply only when configuration content must be
                        // downloaded. A No answer to the WiFi warning kills the app.
                        if (ApplicationSettings.UseMCM && string.IsNullOrEmpty(embeddedDefaultConfigResourseId))
                        {
                            if (!WelrodexShared.ValidInternetConectionExists())
                            {

                                await this.DisplayAlert("Offline", "Please connect to the internet to finish installing this app and try again.", "OK");
                                Resolver.Resolve<INativeOperations>().KillApp();
                                return;
                            }
                            else if (!WelrodexShared.ValidWifiConectionExists())
                            {

                                bool response = await this.DisplayAlert("Connection Speed", "This application will download initial content. You are not connected to WiFi so data rates may apply. Are you sure you want to continue?", "Yes", "No");

                                if (!response)
                                {
                                    Resolver.Resolve<INativeOperations>().KillApp();
                                    return;
                                }
                            }

                            // Removes packages cached by any earlier install so the fresh install
                            // does not reuse them.
                            PCLStorage.IFolder cachedPackages = await PCLStorage.FileSystem.Current.GetFolderFromPathAsync(Installation.AppInstaller.DefaultStaticInstallationLocation);

                            if (cachedPackages != null)
                            {
                                await cachedPackages.DeleteAsync();
                            }
                        }

                        Guid emptyGuid = Guid.Empty;
                        // The empty Guid string is what OnAcceptDisclaimerTap treats as "no role
                        // chosen", so role selection can appear after install.
                        UserSettings.CurrentlySelectedRoleId = emptyGuid.ToString();
                        UserSettings.LastPlayedOCATSlideId = string.Empty;
                        UserSettings.LastPlayedOCATSlideTimestamp = string.Empty;

                        Data.Models.CourseCompletionInfo.CurrentCourseInfo.Reset();

                        int lastValue = 0;
                        this.progressBar.IsVisible = true;

                        progressBar.ProgressColor = Color.FromHex(ApplicationSettings.InstallationProgressBarColor);

                        // Uninstalling first means the install always starts from a clean state.
                        await App.installer.UninstallAsync();
                        await App.installer.InstallAsync((percent) =>
                        {
                            // The base install fills 0–40% of the bar with configuration content
                            // and 0–90% without it. For example, percent 50 with configuration
                            // content gives 0.2.
                            float fullPercent = percent * (ApplicationSettings.UseMCM ? 0.4f : 0.9f) / 100;

                            this.progressBar.Progress = fullPercent;

                            if (percent % 10 == 0 && percent != lastValue)
                            {
                                lastValue = percent;

                            }

                        });
                        await Dynamic.DynamicStyles.StyleApp();

                        // After the base install the bar sits at 0.5 with configuration content,
                        // or 1.0 without it.
                        this.progressBar.Progress += 0.1f;

                        if (ApplicationSettings.UseMCM)
                        {

                            // Captured once, so each callback adds to a fixed base. With a base of
                            // 0.5, percent 100 gives 0.5 + 0.4 = 0.9.
                            double currentProgress = this.progressBar.Progress;

                            Action<int> onConfigurationInstallUpdate = (percent) =>
                             {

                                 double newProgress = currentProgress + (percent * 0.4f / 100);

                                 this.progressBar.Progress = newProgress;

                                 if (percent % 10 == 0 && percent != lastValue)
                                 {
                                     lastValue = percent;

                                 }
                             };

                            PCLStorage.IFile installationPackage = null;

                            if (!string.IsNullOrEmpty(embeddedDefaultConfigResourseId))
                            {
                                // Copies the embedded zip into local storage so it can be
                                // installed like a downloaded package.
                                installationPackage = await WelrodexShared.CopyEmbededFileToLocalResources(ApplicationSettings.EmbeddedDefaultConfigurationETag + ".zip");

                            }


                            if (installationPackage != null)
                            {
                                // Errors from refreshing configuration information are swallowed
                                // here, so the embedded package can still install without a server
                                // response.
                                try
                                {
                                    await Data.Lib.AppConfigurationLib.UpdateAvailableConfigurationInformation();
                                }
                                catch (Exception)
                                {

                                }

                                var etag = ApplicationSettings.EmbeddedDefaultConfigurationETag;

                                var installingConfiguration = Data.Models.AppConfiguration.DefaultConfiguration;

                                // With no default configuration record, one is built from
                                // settings, the embedded ETag and the copied file's size, then
                                // stored through AddUpdate before installing.
                                if (installingConfiguration == null)
                                {
                                    installingConfiguration = new Data.Models.AppConfiguration
                                    {
                                        FileKey = System.IO.Path.Combine(ApplicationSettings.RESTAppId, ApplicationSettings.MCMEnvironmentId, "default.zip"),
                                        FileName = "default.zip",
                                        Title = WelrodexShared.AppName,
                                        Version = "1.0.0",
                                        ETag = etag,
                                        LastModified = DateTime.Now,
                                        AppName = WelrodexShared.AppName,
                                        size = Resolver.Resolve<INativeOperations>().GetFileSize(installationPackage.Path)
                                    };
                                    await installingConfiguration.AddUpdate();
                                }
                                else
                                {
                                    // An existing record is given the embedded ETag so it
                                    // describes the package being installed.
                                    installingConfiguration.ETag = etag;
                                }


                                await installingConfiguration.DownloadAndInstall(installationPackage, onConfigurationInstallUpdate, null);

                            }
                            else
                            {
                                // Download path: refresh the server's configuration list first, so
                                // DefaultConfiguration reflects it before downloading.
                                await Data.Lib.AppConfigurationLib.UpdateAvailableConfigurationInformation();

                                await Data.Models.AppConfiguration.DefaultConfiguration.DownloadAndInstall(onConfigurationInstallUpdate);
                            }

                            await Data.Models.AppConfiguration.DefaultConfiguration.Boot();
                            firstStyleApplied = true;
                        }

                        // Forces the bar to full regardless of where the callbacks left it.
                        this.progressBar.Progress = 1.0;
                        this.progressBar.IsVisible = false;

                        UserSettings.AppIsInstalled = true;
                        UserSettings.LastInstallLocation = PCLStorage.FileSystem.Current.LocalStorage.Path;
                        UserSettings.LastInstalledVersion = WelrodexShared.AppVersion;

                        // Creates or replaces an empty marker file named installVerification in
                        // local storage after every successful install.
                        await PCLStorage.FileSystem.Current.LocalStorage.CreateFileAsync("installVerification", PCLStorage.CreationCollisionOption.ReplaceExisting);

                    }
                    catch (WebServices.RESTServiceFailException e)
                    {
                        // Each catch shows an alert for its failure type and then kills the app;
                        // the exception message and stack trace appear only when IsDebug is set.
                        await this.DisplayAlert("Bad Request", "Something went wrong when we tried to access the download server.\n" + (WelrodexShared.IsDebug ? (e.Message + "\nStackTrace:\n" + e.StackTrace) : string.Empty) + "\nPlease try again later.", "OK");
                        Resolver.Resolve<INativeOperations>().KillApp();

                    }
                    catch (WebServices.RESTTimeoutException e)
                    {
                        await this.DisplayAlert("Timeout", "The download server is not responding.\n" + (WelrodexShared.IsDebug ? (e.Message + "\nStackTrace:\n" + e.StackTrace) : string.Empty) + "\nPlease try again later.", "OK");
                        Resolver.Resolve<INativeOperations>().KillApp();

                    }
                    catch (WebServices.EMCMSNoAvailableConfigurationsException e)
                    {
                        await this.DisplayAlert("No Configurations Available", "We found no available configurations on the server.\n" + (WelrodexShared.IsDebug ? e.Message : string.Empty) + "\nPlease try again later.", "OK");
                        Resolver.Resolve<INativeOperations>().KillApp();

                    }
                    catch (Exception e)
                    {
                        await this.DisplayAlert("Error", "Something went wrong with the installation process.\n" + (WelrodexShared.IsDebug ? (e.Message + "\nStackTrace:\n" + e.StackTrace) : string.Empty) + "\nPlease try again later.", "OK");
                        Resolver.Resolve<INativeOperations>().KillApp();

                    }
                    finally
                    {
                        // Runs on success and on failure alike, so the busy state never stays set
                        // after this block.
                        this.IsBusy = false;
                    }

                }

                // Reached when the app was already installed or no configuration was booted, so
                // styling is applied here instead.
                if(!firstStyleApplied)
                {
                    await Dynamic.DynamicStyles.StyleApp();

                }

                // Only now does Accept get a command, so accepting needs a finished installation.
                this.acceptButton.Text = "Accept";
                this.acceptButton.Command = new Command(this.OnAcceptDisclaimerTap);

                this.initialized = true;
            }

            // In debug runs the disclaimer is accepted automatically on first appearance, unless
            // installations are skipped.
            if(WelrodexShared.IsDebug && (this.SkipInstallations == false))
            {
                this.OnAcceptDisclaimerTap (null);
            }

        }

        /// <summary>
        /// Records acceptance and takes the first route that applies: tutorials if they are enabled
        /// and exist; role selection if roles filter content and no role is set; the Forms main
        /// interface, which replaces the root page and returns without pushing; otherwise the main
        /// interface page is pushed. Guid.Parse throws if the stored role id is neither empty nor a
        /// valid Guid.
        /// </summary>
        protected async void OnAcceptDisclaimerTap(object sender)
        {
            UserSettings.DisclaimerIsAccepted = true;

            Page nextPage = null;

            if (ApplicationSettings.EnableTutorials && await WelrodexShared.TutorialsExist())
            {
                var viewModel = await TutorialsViewModel.GetModelForSourceFolder(WelrodexShared.RelativePathToFullPath(ApplicationSettings.TutorialResourcesLocation));
                // loadsMainViewOnExit is set so that leaving the tutorials moves on to the main
                // view.
                nextPage = new TutorialPage(new Data.Models.Tutorial()) { TutorialsViewModel = viewModel, loadsMainViewOnExit = true };
            }
            else if (ApplicationSettings.FilterContentByRoles && ApplicationSettings.UseRoleSelectionPage && (string.IsNullOrEmpty(UserSettings.CurrentlySelectedRoleId) || Guid.Parse(UserSettings.CurrentlySelectedRoleId).Equals(Guid.Empty)))
            {
                nextPage = new RoleSelectionPage();
            }
            else if (ApplicationSettings.UseXamarinFormsInterface)
            {
                App.LoadCompletePage(await App.GetMainInterfacePage(), false);
                return;
            }
            else
            {
                nextPage = new MainInterfacePage();
            }

            await this.Navigation.PushAsync(nextPage);
        }
        public void SetUpNavBar()
        {
            NavigationPage.SetBackButtonTitle(this, "Cancel");
            NavigationPage.SetHasBackButton(this, true);

            // The button is always created, even when hidden, because OnAppearing later sets its
            // text and command.
            this.acceptButton = new ToolbarItem { Text = "Loading...", Order = ToolbarItemOrder.Primary};


            if (!this.HideAcceptButton)
            {
                this.ToolbarItems.Add(this.acceptButton);
            }
        }

        public void SetUpDesclaimerView()
        {
            // Loads the disclaimer.htm embedded resource as text into the web view when the page
            // is constructed, before any installation runs.
            string htmlSource = WelrodexShared.GetEmbeddedResourceTextContent("disclaimer.htm");
            this.DisclaimerWebView.Source = new HtmlWebViewSource { Html = htmlSource };
        }

        void OnDisclaimerAccepted(object sender, EventArgs args)
        {
        }


    }
}
