/*
 * Lists the content packages described in a configurations.json document fetched through the web
 * service, adding download size, version and an optional icon to each enabled entry before binding
 * the list. On each appearance the page shows a loading popup, downloads and parses the list,
 * fetches metadata for each entry one at a time, then removes the popup. An empty list sends the
 * user to the disclaimer page instead. Tapping an entry reads its metadata again and makes it the
 * default. If it is installed at that version it is booted and the app moves on to tutorials, role
 * selection or the main interface; otherwise the download page opens.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Dynamic;
using WELRODEX.Utilities;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ApplicationSettings = WELRODEX.Settings.ApplicationSettings;
using UserSettings = WELRODEX.Settings.UserSettings;
using InitialConfigurations = WELRODEX.Data.Models.InitialConfigurations;
using InitialConfiguration = WELRODEX.Data.Models.InitialConfiguration;
using AppConfiguration = WELRODEX.Data.Models.AppConfiguration;
using EMCMSService = WELRODEX.WebServices.EMCMSService;
using WELRODEX.Data.Lib;

namespace WELRODEX.Forms.Pages
{
    public partial class InitializationSelectionPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Bindable store behind HeaderImageSource, one-way with a null default.
        /// </summary>
        public static readonly BindableProperty HeaderImageSourceProperty = BindableProperty.Create(
            "HeaderImageSource",
            typeof(FileImageSource),
            typeof(InitializationPage),
            null,
            BindingMode.OneWay);
        public FileImageSource HeaderImageSource
        {
            get => (FileImageSource)GetValue(HeaderImageSourceProperty);
            set => SetValue(HeaderImageSourceProperty, value);
        }
        public bool HideAcceptButton { get; set; }
        public bool SkipInstallations { get; set; }
        /// <summary>
        /// Setters raise PropertyChanged so that views bound to this page refresh.
        /// </summary>
        private string _updateMessage = "Initializing...";
        public string UpdateMessage
        {
            get
            {
                return _updateMessage;
            }
            set
            {
                _updateMessage = value;
                OnPropertyChanged("UpdateMessage");
            }
        }
        private double _progressValue;
        public double ProgressValue
        {
            get
            {
                return _progressValue;
            }
            set
            {
                _progressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }
        /// <summary>
        /// One service instance shared by ProcessConfigurations and GetAdditionalConfiguration.
        /// </summary>
        private EMCMSService service;
        public InitializationSelectionPage()
        {
            InitializeComponent();
            // XAML bindings resolve against the page's own properties, such as UpdateMessage and
            // ProgressValue.
            BindingContext = this;
            service = new EMCMSService();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetUpNavBar();
            // Runs on every appearance, so returning to this page fetches the list and all
            // metadata again.
            ProcessConfigurations();
        }



        /// <summary>
        /// True only when more than one selectable configuration exists; zero or one gives false.
        /// </summary>
        protected async Task<bool> CheckForExistingConfigurations()
        {
            List<AppConfiguration> rawConfigurations = await AppConfigurationLib.GetAllSelectableConfigurations(false);
            if (rawConfigurations.Count > 1)
            {
                return true;
            }
            else { return false; }
        }

        public async void SetUpNavBar()
        {

            bool hasBackButton = await CheckForExistingConfigurations();
            List<AppConfiguration> bootableConfigurations = await AppConfigurationLib.GetAllBootableConfigurations();
            // The back button needs both checks: for example, three selectable but zero bootable
            // configurations hide it.
            if (bootableConfigurations.Count == 0) { hasBackButton  = false; }
             NavigationPage.SetHasBackButton(this, hasBackButton);


        }

        protected async void ProcessConfigurations()
        {
            var popup = new LoadingPopUpPage();
            await Navigation.PushPopupAsync(popup);


            // Builds a key of the form RESTAppId/MCMEnvironmentId/configurations.json.
            string jsonUrl = ApplicationSettings.RESTAppId + "/" + ApplicationSettings.MCMEnvironmentId + "/" + "configurations.json";

            try
            {
            var responseJSON = await service.GetConfiguration(jsonUrl);
            StreamReader reader = new StreamReader(responseJSON);
            string sourceJSON = reader.ReadToEnd();
            reader.Close();

            // The whole stream is read into a string first, then deserialized in one call.
            InitialConfigurations initialConfiguration = JsonConvert.DeserializeObject<InitialConfigurations>(sourceJSON);

            // With zero entries the disclaimer page is pushed, and the popup is still removed
            // below.
            if (initialConfiguration.Configurations.Count == 0)
            {
                await Navigation.PushAsync(new DisclaimerPage());
            }
            else if (initialConfiguration.Configurations.Count >= 1)
            {
                // Entries are fetched in order, each awaited before the next, and the slot is
                // overwritten with the returned object.
                for (var i = 0; i < initialConfiguration.Configurations.Count; i++)
                {
                        initialConfiguration.Configurations[i] = await GetAdditionalConfiguration(initialConfiguration.Configurations[i]);
                }
                // ItemsSource is assigned only after every entry has its metadata, so the list
                // appears complete.
                Configurations.ItemsSource = initialConfiguration.Configurations;
            }
            else
            {
                await Navigation.PushAsync(new DisclaimerPage());
            }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
            finally
            {
                await Navigation.PopPopupAsync();
            }
        }

        /// <summary>
        /// Fills in the display fields on the passed object and returns that same instance.
        /// </summary>
        private async Task<InitialConfiguration> GetAdditionalConfiguration(InitialConfiguration config)
        {
            if (config.ConfigurationEnabled)
            {
                var emcSettings = ApplicationSettings.RESTAppId + "/" + ApplicationSettings.MCMEnvironmentId;
                // ConfigurationPath is appended with no separator: "/pkg.zip" yields
                // "app/env/pkg.zip".
                var fileKey = emcSettings + config.ConfigurationPath;
                // An empty key means there is no icon, which skips the download below.
                var iconKey = !string.IsNullOrEmpty(config.ConfigurationIconPath) ? emcSettings + config.ConfigurationIconPath : "";
                var configMetadata = await service.GetAWSFileMetadataAsync(fileKey);
                // These prefixed strings are what the list cells show as text and detail.
                config.ConfigurationSize = "Download Size: " + configMetadata.ConfigurationSize;
                config.ConfigurationVersion = "Version: " + configMetadata.ConfigurationVersion;
                if (iconKey.Length > 0) {
                    var iconObject = await service.DownloadAWSObject(iconKey);
                    using (var memStream = new MemoryStream())
                    {
                        // The icon stream is copied into a byte array held on the entry.
                        iconObject.CopyTo(memStream);
                        config.ConfigurationIcon = memStream.ToArray();
                    };
                }
                // Checks the raw metadata size, not the prefixed display string; "N/A" disables
                // the entry so a tap cannot start a download.
                if (configMetadata.ConfigurationSize == "N/A")
                {
                    config.ConfigurationEnabled = false;
                }
            }
            else
            {
                // Disabled entries get placeholder text without any network call.
                config.ConfigurationSize = "Download Size: N/A";
                config.ConfigurationVersion = "Version: TBD";
            }

            return config;
        }

        /// <summary>
        /// Blocks re-entry from repeated taps while awaits are pending; finally resets it on every
        /// exit path.
        /// </summary>
        bool _isRunning = false;
        private async void ConfigurationTapped(object sender, ItemTappedEventArgs e)
        {
            if (_isRunning) return;
            _isRunning = true;
            try
            {
                InitialConfiguration configurationSelected = (InitialConfiguration)e.Item;
                EMCMSService service = new EMCMSService();
                // Same key construction as in GetAdditionalConfiguration.
                string fileKey = ApplicationSettings.RESTAppId + "/" + ApplicationSettings.MCMEnvironmentId + configurationSelected.ConfigurationPath;

                // Metadata is fetched again at tap time, so the version and ETag used below are
                // current.
                InitialConfiguration fileMetadata = await service.GetAWSFileMetadataAsync(fileKey);
                string downloadSize = fileMetadata.ConfigurationSize;
                bool appConfigurationInstalled = AppConfigurationLib.IsConfigurationAlreadyInstalled(configurationSelected.ConfigurationFileName, fileMetadata.ConfigurationVersion);

                // Set All as non-default except for this one
                await AppConfiguration.SetDefaultConfiguration(fileKey);

                // The tapped package was made default just above, and this branch boots whatever
                // GetDefaultConfigurationAsync returns.
                if (appConfigurationInstalled == true)
                {
                    AppConfiguration cuurentMainConfig = await AppConfigurationLib.GetDefaultConfigurationAsync();

                    // The loading page is shown before the awaited Boot starts.
                    App.LoadFullLoadingPage();
                    await cuurentMainConfig.Boot();

                    // a future possibility will be to store the latest package XMLs as a pending update and persist the Configuration URL as the
                    // fileKey above. An update would then be available during the boot sequence or with the next boot.


                    Page pageToLoad;

                    // Destinations are tried in priority order: tutorials, role selection, Forms
                    // interface, then MainInterfacePage.
                    if (ApplicationSettings.EnableTutorials && await WelrodexShared.TutorialsExist())
                    {
                        Data.Models.Tutorial t = new Data.Models.Tutorial();
                        var tutorialsViewModel = await WebViews.RazorViews.Models.TutorialsViewModel.GetModelForSourceFolder(WelrodexShared.RelativePathToFullPath(ApplicationSettings.TutorialResourcesLocation, false));
                        pageToLoad = new TutorialPage(t) { TutorialsViewModel = tutorialsViewModel, loadsMainViewOnExit = true };
                    }
                    else if (ApplicationSettings.FilterContentByRoles && ApplicationSettings.UseRoleSelectionPage && (string.IsNullOrEmpty(UserSettings.CurrentlySelectedRoleId) || Guid.Parse(UserSettings.CurrentlySelectedRoleId).Equals(Guid.Empty)))
                    {
                        // Reached when roles filter content and no role is stored, or the stored
                        // id parses to Guid.Empty.
                        pageToLoad = new RoleSelectionPage();
                    }
                    else if(ApplicationSettings.UseXamarinFormsInterface)
                    {
                        // Replaces the whole page and returns early, skipping the push below;
                        // finally still clears _isRunning.
                        App.LoadCompletePage(await App.GetMainInterfacePage(), false);
                        return;
                    }
                    else
                    {
                         pageToLoad = new MainInterfacePage();
                    }
                    await Navigation.PushAsync(pageToLoad);

                }
                // A separate check, not an else: an installed package never reaches it, and a
                // disabled package that is not installed does nothing.
                if (configurationSelected.ConfigurationEnabled && appConfigurationInstalled == false)
                {
                    // Size, key and ETag come from the fresh metadata read at tap time.
                    var initializationPage = new InitializationPage(downloadSize, fileKey, fileMetadata.ConfigurationETag);
                    await Navigation.PushAsync(initializationPage);
                }
            }
            finally
            {
                _isRunning = false;
            }
        }
    }



}
