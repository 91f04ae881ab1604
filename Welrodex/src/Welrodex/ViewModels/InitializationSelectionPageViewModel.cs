/*
 * Lists the content packages described by the configurations.json document of this app and
 * environment on the content server, with the download size and version the server's object
 * metadata gives for each enabled entry, and its icon. Choosing one makes it the configuration the
 * app boots: if it is already installed at that version it is booted at once, otherwise the
 * initialization page downloads and installs it.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.Generic;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Welrodex.Pages.Flyout;
using Welrodex.Settings;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace Welrodex.ViewModels;

public sealed partial class InitializationSelectionPageViewModel : ViewModelBase
{
    private readonly IAlertService _alertService;
    private readonly IAppConfigurationService _appConfigurationService;
    private readonly IConnectivityService _connectivityService;
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService;
    private readonly IEmcmsService _emcmsService;
    private readonly ILogger<InitializationSelectionPageViewModel> _logger;
    private readonly INavigationService _navigationService;
    private readonly IRestService _restService;

    /// <summary>
    /// Blocks a second selection while the first is still being handled.
    /// </summary>
    private bool _isRunning;

    [ObservableProperty] private ObservableCollection<InitializationConfiguration> _appConfigurations = [];

    [ObservableProperty] private bool _isRefreshing;

    [ObservableProperty] private string _emptyListString = string.Empty;

    [ObservableProperty] private bool _connected;

    public InitializationSelectionPageViewModel(IAlertService alertService,
        IAppConfigurationService appConfigurationService, IConnectivityService connectivityService,
        IContentDatabaseAccessService contentDatabaseAccessService, IEmcmsService emcmsService,
        ILogger<InitializationSelectionPageViewModel> logger, INavigationService navigationService,
        IRestService restService)
    {
        _alertService = alertService;
        _appConfigurationService = appConfigurationService;
        _connectivityService = connectivityService;
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _emcmsService = emcmsService;
        _logger = logger;
        _navigationService = navigationService;
        _restService = restService;
    }

    /// <summary>
    /// The folder of this app and environment on the content server, e.g. "AppId/7_0".
    /// </summary>
    private static string EmcmsFolder => $"{BuildSettings.RestAppId}/{BuildSettings.EmcmsEnvironmentId}";

    [RelayCommand]
    private async Task Appearing()
    {
        if (AppConfigurations.Count == 0)
        {
            await LoadConfigurations();
        }
    }

    [RelayCommand]
    private void Disappearing()
    {
        IsRefreshing = false;
    }

    [RelayCommand]
    private async Task Refresh()
    {
        await LoadConfigurations();
        IsRefreshing = false;
    }

    [RelayCommand]
    private async Task Reload()
    {
        await LoadConfigurations();
    }

    private async Task LoadConfigurations()
    {
        // The connection state is read once per load, so Connected shows the state at the last
        // load and not later changes.
        Connected = _connectivityService.IsConnected;

        if (!Connected)
        {
            // When offline, the list is emptied and nothing is requested from the server.
            AppConfigurations = [];
            EmptyListString = "Please connect to the internet to download the content of this app.";
            return;
        }

        EmptyListString = "Loading...";

        try
        {
            // With EmcmsFolder "AppId/7_0" the requested key is "AppId/7_0/configurations.json".
            var parameters = new Dictionary<string, object> { { "FileKey", $"{EmcmsFolder}/configurations.json" } };

            string sourceJson;
            // The response stream and reader are closed as soon as the whole body has been read,
            // before any parsing starts.
            await using (var responseStream = await _restService.ExecuteGetServiceForStreamResult("GetConfiguration", parameters))
            using (var reader = new StreamReader(responseStream))
            {
                sourceJson = await reader.ReadToEndAsync();
            }

            // Only the top-level "Configurations" array is used. A missing key gives an empty
            // list, so the page shows "No configurations are available." rather than an error.
            // Text that is not valid JSON throws and ends in the catch below.
            var configurations = JObject.Parse(sourceJson)["Configurations"]?.ToObject<List<InitializationConfiguration>>() ?? [];

            // Entries are completed one after another, each awaiting its own metadata and icon
            // requests. A failure on any entry leaves this loop through the catch, so no partial
            // list is assigned.
            foreach (var configuration in configurations)
            {
                await GetAdditionalConfiguration(configuration);
            }

            // The collection is replaced as a whole only after every entry is complete, so the
            // bound list never shows an entry that is half filled.
            AppConfigurations = new ObservableCollection<InitializationConfiguration>(configurations);
            EmptyListString = "No configurations are available.";
        }
        catch (Exception e)
        {
            // Only the exception message is logged here, not its type or stack trace.
            _logger.LogError("Exception: {message}", e.Message);
            AppConfigurations = [];
            EmptyListString = "Something went wrong when we tried to access the download server. Please try again later.";
        }
    }

    /// <summary>
    /// Fills in the download size, version and icon of an enabled entry; an entry whose package is
    /// missing on the server is disabled.
    /// </summary>
    private async Task GetAdditionalConfiguration(InitializationConfiguration configuration)
    {
        // Entries that are already disabled get placeholder texts and cause no server request.
        if (!configuration.ConfigurationEnabled)
        {
            configuration.ConfigurationDisplayDownloadSize = "N/A";
            configuration.ConfigurationVersion = "TBD";
            return;
        }

        // The folder and path are joined with no separator, so ConfigurationPath has to begin with
        // "/": "/pkg.zip" gives "AppId/7_0/pkg.zip".
        var metadata = await _emcmsService.GetAwsFileMetadataAsync(EmcmsFolder + configuration.ConfigurationPath);

        configuration.ConfigurationSize = metadata.ConfigurationSize;
        configuration.ConfigurationDisplayDownloadSize = metadata.ConfigurationDisplayDownloadSize;
        configuration.ConfigurationVersion = metadata.ConfigurationVersion;
        configuration.ConfigurationETag = metadata.ConfigurationETag;

        // The icon is fetched only when a path is given, and it is read whole into memory as
        // bytes. If the icon request throws, the exception leaves this method and fails the whole
        // load.
        if (!string.IsNullOrEmpty(configuration.ConfigurationIconPath))
        {
            await using var iconStream = await _emcmsService.StreamAwsObject(EmcmsFolder + configuration.ConfigurationIconPath);
            using var memoryStream = new MemoryStream();
            await iconStream.CopyToAsync(memoryStream);
            configuration.ConfigurationIcon = memoryStream.ToArray();
        }

        // The metadata values are copied before this check, so an entry with size "N/A" stays in
        // the list showing those values. Disabling it makes SelectConfiguration ignore it.
        if (metadata.ConfigurationSize == "N/A")
        {
            configuration.ConfigurationEnabled = false;
        }
    }

    [RelayCommand]
    private async Task SelectConfiguration(InitializationConfiguration configuration)
    {
        // A null or disabled entry is ignored. So is a second selection while _isRunning is set.
        if (_isRunning || configuration is not { ConfigurationEnabled: true })
        {
            return;
        }

        // The flag is set before the first await, so a selection arriving during the awaits below
        // returns at the check above. The finally block clears it on every path, including the
        // early returns.
        _isRunning = true;

        try
        {
            var fileKey = EmcmsFolder + configuration.ConfigurationPath;

            // Read again, so the version and ETag are the current ones
            var metadata = await _emcmsService.GetAwsFileMetadataAsync(fileKey);

            // Availability is decided by the metadata just read, not by the state the list cached
            // when it loaded.
            if (!metadata.ConfigurationEnabled)
            {
                await _alertService.DisplayAlert("Unavailable", "This configuration is not available for download right now.", "OK");
                return;
            }

            // The server's list of configurations, as the global database now holds it
            var appConfigurations = await _emcmsService.GetAppConfigurationsAsync();

            // An existing record with this key is reused, so its installed version is kept.
            // Otherwise a new record is built: "AppId/7_0/pkg.zip" gives FileName "pkg.zip" when
            // the entry names no file. A size of "1048576" parses to 1048576, and "N/A" gives 0.
            var appConfiguration = appConfigurations.FirstOrDefault(x => x.FileKey == fileKey) ?? new AppConfiguration
            {
                FileKey = fileKey,
                FileName = string.IsNullOrEmpty(configuration.ConfigurationFileName)
                    ? Path.GetFileName(fileKey)
                    : configuration.ConfigurationFileName,
                Title = configuration.ConfigurationTile,
                DisplayTitle = configuration.ConfigurationTile,
                Version = metadata.ConfigurationVersion,
                ETag = metadata.ConfigurationETag,
                Size = long.TryParse(metadata.ConfigurationSize, out var size) ? size : 0,
                LastModified = DateTime.Now,
                AppName = AppInfo.Name,
                ConfigurationIconPath = configuration.ConfigurationIconPath
            };

            // This one becomes the configuration the app boots; no other one stays selected
            foreach (var otherConfiguration in appConfigurations.Where(x => x.IsInitializationSelectionConfiguration && x.FileKey != fileKey))
            {
                // Every other record that is flagged as selected is cleared and saved before this
                // record is flagged, so the fetched list ends with only this one selected.
                otherConfiguration.IsInitializationSelectionConfiguration = false;
                await _appConfigurationService.AddUpdateAsync(otherConfiguration);
            }

            // The record is saved whether it is new or already existed, which adds a new one or
            // updates a stored one.
            appConfiguration.IsInitializationSelectionConfiguration = true;
            await _appConfigurationService.AddUpdateAsync(appConfiguration);

            // "Installed" compares the stored installed version with the server's current ETag,
            // not with the version string. For example, stored "abc" against ETag "abd" is not
            // installed. Because of short-circuit evaluation, the installation is validated only
            // when the ETag matches.
            var installed = !string.IsNullOrEmpty(appConfiguration.CurrentlyInstalledVersion)
                            && appConfiguration.CurrentlyInstalledVersion == metadata.ConfigurationETag
                            && await _appConfigurationService.ValidateCurrentInstallation(appConfiguration, false);

            if (installed)
            {
                // The content database that is running is shut down first. Then the selected
                // record is made current, and after that the root page is rebuilt.
                await _contentDatabaseAccessService.CleanupAndShutdownAsync();
                _appConfigurationService.Set(appConfiguration);

                if (Application.Current != null)
                {
                    // Replacing the first window's page discards the whole current navigation
                    // stack.
                    Application.Current.Windows[0].Page = new FlyoutPageBase();
                }

                return;
            }

            // This runs when the configuration is not installed, is out of date, or fails
            // validation. The record goes to the initialization page with the title
            // "Initializing...".
            _navigationService.InitializationPageNavigationHandler(appConfiguration,
                new NavigationParameter { ContentPageTitle = "Initializing..." });
        }
        catch (Exception e)
        {
            // Any failure in the steps above leads to the same generic alert. Saves that finished
            // before the failure are not undone here.
            _logger.LogError("Exception: {message}", e.Message);
            await _alertService.DisplayAlert("Bad Request",
                "Something went wrong when we tried to access the download server.\nPlease try again later.", "OK");
        }
        finally
        {
            // Runs after returns and exceptions alike, so a later selection is accepted again.
            _isRunning = false;
        }
    }
}
