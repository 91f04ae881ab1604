/*
 * On its first appearance the page decides whether content must be installed: when the app is not
 * yet installed, or when it was opened from configuration selection. If so, it checks
 * connectivity, resets the user's progress, reinstalls the package, and downloads the default
 * configuration. Download progress goes into ProgressValue and UpdateMessage, which the XAML binds
 * to because the page is its own BindingContext. It then boots the configuration and records the
 * installed state. Any failure shows an alert and closes the app. Finally it picks the next
 * screen: tutorials, role selection, the Xamarin.Forms main interface, or MainInterfacePage.
 */
using System;

namespace WELRODEX.Forms.Pages
{
    using System.ComponentModel;
    using System.IO;
    using System.Threading.Tasks;

    using WELRODEX.Abstractions;
    using WELRODEX.Data.Lib;
    using WELRODEX.Data.Models;
    using WELRODEX.Dynamic;
    using WELRODEX.Installation;
    using WELRODEX.Settings;
    using WELRODEX.Utilities;
    using WELRODEX.WebServices;

    using PCLStorage;

	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

    using Resolver = XLabs.Ioc.Resolver;
    using Command = Xamarin.Forms.Command;
    using Page = Xamarin.Forms.Page;

    /// <summary>
    /// The initialization page.
    /// </summary>
    public partial class InitializationPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Shown by the bound status label until the first progress callback replaces it with the
        /// configuration's install message.
        /// </summary>
        private string _updateMessage = "Initializing...";

        /// <summary>
        /// Assigned only in the MCM branch, before DownloadAndInstall starts. The progress callback
        /// reads TotalInstallUpdateMessage from it, so it must already be set when the first
        /// callback runs.
        /// </summary>
        public AppConfiguration configuration;
        /// <summary>
        /// Inserted as-is into the "additional download" sentence; it stays "0K" when the
        /// parameterless constructor is used.
        /// </summary>
        private string _downloadSize = "0K";
        /// <summary>
        /// Empty means "keep the configuration's own value": the MCM branch copies it onto the
        /// configuration only when its Length is greater than 0.
        /// </summary>
        private string _newFileKey = string.Empty;
        /// <summary>
        /// Handled like NewFileKey: it overrides the configuration's ETag only when it is
        /// non-empty, and only the three-argument constructor sets it.
        /// </summary>
        private string _newETag = string.Empty;

        /// <summary>
        /// The setter raises a change for "UpdateMessage" so the bound InstallUpdateMessage label
        /// refreshes on every progress report.
        /// </summary>
        public string UpdateMessage
        {
            get
            {
                return this._updateMessage;
            }

            set
            {
                this._updateMessage = value;
                this.OnPropertyChanged("UpdateMessage");
            }
        }

        private string DownloadSize
        {
            get
            {
                return this._downloadSize;
            }

            set
            {
                this._downloadSize = value;
            }
        }

        private string NewFileKey
        {
            get
            {
                return this._newFileKey;
            }

            set
            {
                this._newFileKey = value;
            }
        }

        private string NewETag
        {
            get
            {
                return this._newETag;
            }

            set
            {
                this._newETag = value;
            }
        }

        /// <summary>
        /// Set only by the three-argument constructor. It forces the install path even when the app
        /// is already installed, selects the configuration by NewFileKey, and skips the uninstall
        /// step.
        /// </summary>
        private bool IsFromConfigurationSelection { get; set; }

        /// <summary>
        /// Gets or sets the progress value.
        /// </summary>
        private double _progressValue = 0.0;
        private ToolbarItem acceptButton;

        /// <summary>
        /// Bound to the ProgressBar's Progress, which runs from 0 to 1. The progress callback
        /// divides a percentage by 100, so 45 becomes 0.45.
        /// </summary>
        public 
            double ProgressValue
        {
            get
            {
                return this._progressValue;
            }
            set
            {
                this._progressValue = value;
                this.OnPropertyChanged("ProgressValue");
            }
        }

        /// <summary>
        /// Gets or sets the header image source.
        /// </summary>
        public FileImageSource HeaderImageSource
        {
            get
            {
                return (FileImageSource)this.GetValue(HeaderImageSourceProperty);
            }
            set
            {
                this.SetValue(HeaderImageSourceProperty, value);
            }
        }

        /// <summary>
        /// The header image source property.
        /// </summary>
        public static readonly BindableProperty HeaderImageSourceProperty = BindableProperty.Create(
            nameof(HeaderImageSource),
            typeof(FileImageSource),
            typeof(InitializationPage),
            null,
            BindingMode.TwoWay);

        /// <summary>
        /// Gets or sets a value indicating whether hide accept button.
        /// </summary>
        public bool HideAcceptButton { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to skip installations.
        /// </summary>
        public bool SkipInstallations { get; set; }

        /// <summary>
        /// initialized keeps the install block from running twice. appearedOnce makes later
        /// appearances, such as returning to this page, exit early, so the install and the
        /// navigation run only once.
        /// </summary>
        bool initialized = false;
        private bool appearedOnce = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="InitializationPage"/> class.
        /// </summary>
        public InitializationPage()
        {
            // InitializeComponent must run first so that the named XAML elements exist before
            // binding and before OnAppearing uses them.
            this.InitializeComponent();
            this.BindingContext = this;
        }

        public InitializationPage(string downloadSize, string newFileKey, string newETag)
        {
            // These are plain backing-field properties, so they can be set before
            // InitializeComponent without touching any UI.
            DownloadSize = downloadSize;
            NewFileKey = newFileKey;
            NewETag = newETag;
            IsFromConfigurationSelection = true;
            this.InitializeComponent();
            this.BindingContext = this;
        }

        /// <summary>
        /// Leaves IsFromConfigurationSelection false, so the normal first-install flow runs, with
        /// only the displayed size changed.
        /// </summary>
        public InitializationPage(string downloadSize)
        {
            DownloadSize = downloadSize;
            this.InitializeComponent();
            this.BindingContext = this;
        }

        /// <summary>
        /// Called when appearing.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, before the appearedOnce check, so the safe-area setting is
            // applied even when the rest is skipped.
            global::Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<global::Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            
            if (this.appearedOnce)
            {
                return;
            }

            // The logo is read from a shared embedded resource, and ImageSource.FromStream is
            // given a factory that returns this already-opened stream.
            var headerImageStream = WelrodexShared.GetSharedFileStreamForFile("WELRODEX.RequiredAssets.images.page-logo.png");

            this.HeaderImage.Source = ImageSource.FromStream(() => headerImageStream);

            this.AppHeader.Text = WelrodexShared.AppName;
            this.appearedOnce = true;

            // Wired before the install starts, so the user can draft a support email while the
            // download is running or stalled.
            this.ContactSupportButton.Command = new Command(this.OnContactSupportTap);

            // SkipInstallations bypasses the whole install and styling block and goes straight to
            // choosing the next page.
            if (!this.initialized && !this.SkipInstallations)
            {
                // Becomes true only once Boot has succeeded. Otherwise DynamicStyles.StyleApp runs
                // after the block, so the app is styled on every path through it.
                bool firstStyleApplied = false;
                bool appConfigurationInstalled = false;
                // An installed app coming from a normal launch skips installation; configuration
                // selection always enters this path, even when installed.
                if (!await App.AppIsInstalled() || IsFromConfigurationSelection)
                {
                    try
                    {
                        this.IsBusy = true;

                        AppConfiguration selectedConfiguration = null;
                        if (IsFromConfigurationSelection)
                        {
                            // Makes the configuration for NewFileKey the default. If it reports
                            // itself as already installed, the download section is skipped and
                            // only Boot runs. App.installer is replaced with a LocalAppInstaller
                            // for the install call below.
                            selectedConfiguration = await AppConfiguration.SetDefaultConfiguration(NewFileKey);
                            selectedConfiguration.IsInitializationSelectionConfiguration = true;
                            appConfigurationInstalled = selectedConfiguration.IsConfigurationAlreadyInstalled;
                            App.installer = new LocalAppInstaller();
                        }

                        if (!appConfigurationInstalled)
                        {
                            await Task.Delay(5);

                            // Empty when no embedded ETag is configured; otherwise it is the
                            // identifier of the first embedded resource that matches "<etag>.zip".
                            // The network checks and folder deletion run only when MCM is used and
                            // this identifier is empty.
                            var embeddedConfigETag = string.IsNullOrEmpty(ApplicationSettings.EmbeddedDefaultConfigurationETag)
                                ? string.Empty
                                : WelrodexShared.GetFirstMatchingEmbeddedResourceIdentifier(ApplicationSettings.EmbeddedDefaultConfigurationETag + ".zip");

                            if (ApplicationSettings.UseMCM && string.IsNullOrEmpty(embeddedConfigETag))
                            {
                                // Offline with no embedded package: the alert is awaited, the app
                                // is killed, and the return stops anything else in OnAppearing
                                // from running.
                                if (!WelrodexShared.ValidInternetConectionExists())
                                {
                                    await this.DisplayAlert("Offline", "Please connect to the internet to finish installing this app and try again.", "OK");

                                    Resolver.Resolve<INativeOperations>().KillApp();
                                    return;
                                }

                                if (!WelrodexShared.ValidWifiConectionExists())
                                {
                                    // DisplayAlert with two buttons returns true for "Yes".
                                    // Choosing "No" closes the app instead of downloading over
                                    // mobile data.
                                    if (!await this.DisplayAlert(
                                            "Connection Speed",
                                            "This application will download initial content. You are not connected to WiFi so data rates may apply. Are you sure you want to continue?",
                                            "Yes",
                                            "No"))
                                    {
                                        Resolver.Resolve<INativeOperations>().KillApp();
                                        return;
                                    }
                                }

                                // Deletes the static installation folder, if one is found, before
                                // anything is downloaded, so the new content is not mixed with
                                // files left from an earlier install.
                                var staticFolder = await FileSystem.Current.GetFolderFromPathAsync(AppInstaller.DefaultStaticInstallationLocation);

                                if (staticFolder != null)
                                {
                                    await staticFolder.DeleteAsync();
                                }
                            }

                            // Resets the role to Guid.Empty along with the slide and course
                            // progress. Later in this method that empty role makes
                            // RoleSelectionPage appear when role filtering is enabled.
                            UserSettings.CurrentlySelectedRoleId = Guid.Empty.ToString();
                            UserSettings.LastPlayedOCATSlideId = string.Empty;
                            UserSettings.LastPlayedOCATSlideTimestamp = string.Empty;
                            CourseCompletionInfo.CurrentCourseInfo.Reset();

                            // With DownloadSize "12MB" the text reads "An additional download of
                            // 12MB is required to use this application."
                            this.DownloadInformation.Text = $"An additional download of {DownloadSize} is required to use this application.";

                            int lastValue = 0;

                            this.progressBarFrame.IsVisible = true;

                            // The colors are hex strings taken from ApplicationSettings, so the
                            // progress bar and the support button match the configured navigation
                            // theme.
                            this.progressBar.ProgressColor = Color.FromHex(ApplicationSettings.InstallationProgressBarColor);
                            this.ContactSupportButton.BackgroundColor = Color.FromHex(ApplicationSettings.NavigationBarColor);
                            this.ContactSupportButton.TextColor = Color.FromHex(ApplicationSettings.NavigationBarTintColor);

                            // Only the fresh-install path removes existing content; a
                            // configuration selection installs on top of what is already there.
                            if (!IsFromConfigurationSelection)
                            {
                                await App.installer.UninstallAsync();
                            }

                            // The flag tells the installer whether this is a
                            // configuration-selection install.
                            await App.installer.InstallAsync(
                                (percent) =>
                                    {
                                    },
                                    IsFromConfigurationSelection);

                            // style the app if the configuration provided didn't do so
                            await DynamicStyles.StyleApp();

                            if (ApplicationSettings.UseMCM)
                            {
                                // download the latest and greatest configurations available
                                await AppConfigurationLib.UpdateAvailableConfigurationInformation();

                                // The configuration chosen in selection mode (the one booted below),
                                // else the default, taken after the available configurations have
                                // been refreshed, so it reflects the server's latest information; a
                                // non-empty NewFileKey or NewETag then overrides its fields.
                                selectedConfiguration = await AppConfigurationLib.GetAppConfigurationByS3Key(NewFileKey) ?? selectedConfiguration;
                                this.configuration = selectedConfiguration ?? AppConfiguration.DefaultConfiguration;
                                this.configuration.IsInitializationSelectionConfiguration = IsFromConfigurationSelection;

                                if (NewFileKey.Length > 0)
                                    configuration.FileKey = NewFileKey;

                                if (NewETag.Length > 0)
                                    configuration.ETag = NewETag;

                                var currentPercent = this.progressBar.Progress;
                                // Each report sets the bar to percent / 100, so 30 becomes 0.3,
                                // and copies the configuration's current TotalInstallUpdateMessage
                                // into the bound label.
                                Action<int> progress = percent =>
                                    {
                                        this.ProgressValue = percent / 100f;

                                        if (percent % 10 == 0 && percent != lastValue)
                                        {
                                            lastValue = percent;
                                        }
                                        this.UpdateMessage = this.configuration.TotalInstallUpdateMessage;

                                    };

                                await this.configuration.DownloadAndInstall(progress);
                            }
                        }


                        // Boots the configuration chosen in selection mode; otherwise it boots
                        // whatever is now the default configuration.
                        if (IsFromConfigurationSelection)
                        {
                            await selectedConfiguration.Boot();
                        }
                        else
                        {
                            await AppConfiguration.DefaultConfiguration.Boot();
                        }
                        
                        firstStyleApplied = true;

                        // Shows the bar as full once Boot has succeeded, whatever the last
                        // progress report was.
                        this.progressBar.Progress = 1;

                        // These settings are written only after every earlier step has succeeded,
                        // because any exception jumps to a catch block first.
                        UserSettings.AppIsInstalled = true;
                        UserSettings.LastInstallLocation = FileSystem.Current.LocalStorage.Path;
                        UserSettings.LastInstalledVersion = WelrodexShared.AppVersion;

                        // Creates an empty "installVerification" marker in local storage;
                        // ReplaceExisting makes a repeat install overwrite an existing marker
                        // instead of failing.
                        await FileSystem.Current.LocalStorage.CreateFileAsync("installVerification", CreationCollisionOption.ReplaceExisting);
                    }
                    catch (RESTServiceFailException rse)
                    {
                        // The more specific exception types are caught before the general
                        // Exception. Each handler shows its alert, adds the message and stack
                        // trace only in debug builds, and then kills the app.
                        await this.DisplayAlert(
                            "Bad Request",
                            "Something went wrong when we tried to access the download server.\n"
                            + (WelrodexShared.IsDebug ? rse.Message + "\nStackTrace:\n" + rse.StackTrace : string.Empty)
                            + "\nPlease try again later.",
                            "OK");

                        Resolver.Resolve<INativeOperations>().KillApp();
                    }
                    catch (RESTTimeoutException rte)
                    {
                        await this.DisplayAlert(
                            "Timeout",
                            "The download server is not responding.\n"
                                + (WelrodexShared.IsDebug ? rte.Message + "\nStackTrace:\n" + rte.StackTrace : string.Empty)
                                + "\nPlease try again later.",
                            "OK");

                        Resolver.Resolve<INativeOperations>().KillApp();
                    }
                    catch (EMCMSNoAvailableConfigurationsException emcmsnace)
                    {
                        await this.DisplayAlert(
                            "No Configurations Available",
                            "We found no available configurations on the server.\n"
                            + (WelrodexShared.IsDebug ? emcmsnace.Message : string.Empty)
                            + "\nPlease try again later.",
                            "OK");

                        Resolver.Resolve<INativeOperations>().KillApp();
                    }
                    catch (Exception e)
                    {
                        await this.DisplayAlert(
                            "Error",
                            "Something went wrong with the installation process.\n"
                            + (WelrodexShared.IsDebug ? e.Message + "\nStackTrace:\n" + e.StackTrace : string.Empty)
                            + "\nPlease try again later.",
                            "OK");

                        Resolver.Resolve<INativeOperations>().KillApp();
                    }
                    finally
                    {
                        // Runs after success and after every handler, so the busy indicator is
                        // always cleared.
                        this.IsBusy = false;
                    }
                }

                // Reached when the install path was skipped or did not get as far as Boot; styling
                // is applied here so the next page still gets the app's styles.
                if (!firstStyleApplied)
                {
                    await DynamicStyles.StyleApp();
                }

                this.initialized = true;

            }

            Page page;

            // Tutorials are shown only when they are both enabled in settings and actually
            // present, as TutorialsExist is checked only if the setting is on.
            var showTutorials = ApplicationSettings.EnableTutorials;

            if(showTutorials)
            {
                showTutorials = await WelrodexShared.TutorialsExist();
            }

            if(showTutorials)
            {
                // The model is built from the tutorial resources folder turned into a full path,
                // and loadsMainViewOnExit makes the tutorial continue to the main view when it
                // closes.
                var tutorialsViewModel = await WebViews.RazorViews.Models.TutorialsViewModel.GetModelForSourceFolder(WelrodexShared.RelativePathToFullPath(ApplicationSettings.TutorialResourcesLocation, false));
                var tutorial = new Tutorial {
                    TutorialsViewModel = tutorialsViewModel,
                    loadsMainViewOnExit = true
               };
                page = new TutorialPage(tutorial);
            }
            else if(ApplicationSettings.FilterContentByRoles && ApplicationSettings.UseRoleSelectionPage && (string.IsNullOrEmpty(UserSettings.CurrentlySelectedRoleId) || Guid.Parse(UserSettings.CurrentlySelectedRoleId).Equals(Guid.Empty)))
            {
                // Chosen when role filtering and the role selection page are both enabled and no
                // role is stored, or the stored role is Guid.Empty, as it is after the reset
                // above.
                page = new RoleSelectionPage();
            }
            else if (ApplicationSettings.UseXamarinFormsInterface)
            {
                // The Xamarin.Forms interface is loaded through App.LoadCompletePage rather than
                // pushed onto this page's stack, so the method returns here.
                App.LoadCompletePage(await App.GetMainInterfacePage(), fromBootLoader: false);
                return;
            }
            else
            {
                page = new MainInterfacePage();
            }

            // Every other choice is pushed onto this page's navigation stack.
            await this.Navigation.PushAsync(page);
        }

        /// <summary>
        /// Drafts an email to the configured support address with the subject "&lt;AppName&gt; is
        /// not initializing" and an empty body. If composing fails, an alert is shown but the app
        /// stays open.
        /// </summary>
        protected async void OnContactSupportTap(object sender)
        {
            try
            {
                await Resolver.Resolve<INativeOperations>().ComposeEmail(ApplicationSettings.InitializationContactSupportEmail, WelrodexShared.AppName + " is not initializing", "");
            }
            catch (Exception e)
            {
                await this.DisplayAlert(
                    "Email Problem",
                    "Something went wrong when we tried to create your support email.\n" +
                    (WelrodexShared.IsDebug ? e.Message + "\nStackTrace:\n" + e.StackTrace : "") +
                    "\nPlease try again later.",
                    "OK");
            }
        }
    }
}
