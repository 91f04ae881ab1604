/*
 * Downloads and installs the configuration chosen on the initialization selection page when the
 * initialization page appears, showing the connection, the download size and the progress the
 * download and the installer report. Once installed, the configuration becomes the active one and
 * the app opens on the flyout root (first on the configuration's tutorials where it has them).
 * Leaving the page cancels a download still running.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Welrodex.Constants;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.Generic;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Pages.Flyout;
using Welrodex.Settings;
using Welrodex.Utilities;
using Microsoft.Extensions.Logging;

namespace Welrodex.ViewModels;

public sealed partial class InitializationPageViewModel : ViewModelBase
{
    private readonly IAlertService _alertService;
    private readonly IAppConfigurationService _appConfigurationService;
    private readonly IConnectivityService _connectivityService;
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService;
    private readonly IEmcmsService _emcmsService;
    private readonly ILogger<InitializationPageViewModel> _logger;
    private readonly IMessenger _messenger;
    private readonly IShareService _shareService;

    private CancellationTokenSource _cancellationTokenSource;

    /// <summary>
    /// The configuration to download and install; set by the page.
    /// </summary>
    public AppConfiguration TargetConfiguration { get; set; }

    /// <summary>
    /// The page showing this view model.
    /// </summary>
    public Page CallingPage { get; set; }

    [ObservableProperty] private string _appIcon;

    [ObservableProperty] private string _appName;

    [ObservableProperty] private string _configurationTitle;

    [ObservableProperty] private string _connectivityIcon;

    [ObservableProperty] private string _connectivityMessage;

    [ObservableProperty] private string _downloadSize;

    [ObservableProperty] private double _progress;

    [ObservableProperty] private string _downloadStatusLabel = "Initializing...";

    public InitializationPageViewModel(IAlertService alertService, IAppConfigurationService appConfigurationService,
        IConnectivityService connectivityService, IContentDatabaseAccessService contentDatabaseAccessService,
        IEmcmsService emcmsService, ILogger<InitializationPageViewModel> logger, IMessenger messenger,
        IShareService shareService)
    {
        _alertService = alertService;
        _appConfigurationService = appConfigurationService;
        _connectivityService = connectivityService;
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _emcmsService = emcmsService;
        _logger = logger;
        _messenger = messenger;
        _shareService = shareService;
    }

    [RelayCommand]
    private async Task Appearing()
    {
        // Runs once: coming back to the page does not start a second download
        if (_cancellationTokenSource != null || TargetConfiguration == null)
        {
            return;
        }

        _cancellationTokenSource = new CancellationTokenSource();

        AppIcon = "icon.png";
        AppName = AppInfo.Name;
        ConfigurationTitle = string.IsNullOrWhiteSpace(TargetConfiguration.DisplayTitle)
            ? TargetConfiguration.Title
            : TargetConfiguration.DisplayTitle;
        DownloadSize = BytesToStringUtility.BytesToString(TargetConfiguration.Size);

        var connected = _connectivityService.IsConnected;
        ConnectivityIcon = connected ? BootstrapIcons.BiWifi : BootstrapIcons.BiWifiOff;
        ConnectivityMessage = connected ? "Connected" : "Offline";

        if (!connected)
        {
            DownloadStatusLabel = "Please connect to the internet to finish installing this app and try again.";
            await _alertService.DisplayConnectivityAlertAsync();
            _cancellationTokenSource = null;
            return;
        }

        if (!Connectivity.Current.ConnectionProfiles.Contains(ConnectionProfile.WiFi)
            && !await _alertService.DisplayConnectionSpeedAlertAsync())
        {
            DownloadStatusLabel = "The download was not started.";
            _cancellationTokenSource = null;
            return;
        }

        // The installer reports its own progress through the messenger
        _messenger.Register<DownloadProgress>(this, (_, message) =>
            MainThread.BeginInvokeOnMainThread(() => ShowProgress(message.ProgressValue, message.StatusValue)));

        var progress = new Progress<DownloadProgressInfo>(info => ShowProgress(info.Percent, info.Status));

        try
        {
            TargetConfiguration.IsBusy = true;

            if (!await _emcmsService.BeginDownloadProcess(TargetConfiguration, _cancellationTokenSource.Token, progress, true))
            {
                DownloadStatusLabel = "The download failed. Please try again later.";
                _cancellationTokenSource = null;
                return;
            }

            // The installed configuration becomes the active one
            await _contentDatabaseAccessService.CleanupAndShutdownAsync();
            _appConfigurationService.Set(TargetConfiguration);

            Progress = 1;
            DownloadStatusLabel = "Complete";

            // Where the configuration has tutorials, they open first; closing them opens the welcome page
            var appSettingsService = App.ServiceProvider.GetRequiredService<IAppSettingsService>();
            var fileAccessService = App.ServiceProvider.GetRequiredService<IFileAccessService>();
            if (appSettingsService.EnableTutorials && fileAccessService.DirectoryExists(fileAccessService.CombinePaths(fileAccessService.Assets, appSettingsService.TutorialResourcesLocation.Trim('/'))))
            {
                App.ServiceProvider.GetRequiredService<Navigation.INavigationService>().TutorialPageNavigationHandler(null, null, CallingPage);
            }
            else if (Application.Current != null)
            {
                Application.Current.Windows[0].Page = new FlyoutPageBase();
            }
        }
        catch (OperationCanceledException)
        {
            _logger.LogInformation("Download of {fileKey} cancelled", TargetConfiguration.FileKey);
        }
        catch (Exception e)
        {
            _logger.LogError("Exception: {message}", e.Message);
            DownloadStatusLabel = "Something went wrong with the installation process. Please try again later.";
            await _alertService.DisplayAlert("Error",
                "Something went wrong with the installation process.\n" + (DebugBuild ? e.Message : string.Empty) +
                "\nPlease try again later.", "OK");
            _cancellationTokenSource = null;
        }
        finally
        {
            TargetConfiguration.IsBusy = false;
            _messenger.Unregister<DownloadProgress>(this);
        }
    }

    [RelayCommand]
    private void Disappearing()
    {
        if (TargetConfiguration?.IsBusy == true)
        {
            _cancellationTokenSource?.Cancel();
        }
    }

    /// <summary>
    /// Drafts an e-mail to support saying the app is not initializing.
    /// </summary>
    [RelayCommand]
    private async Task ContactSupport()
    {
        try
        {
            await _shareService.ComposeEmailAsync([BuildSettings.SupportEmail], $"{AppInfo.Name} is not initializing");
        }
        catch (Exception e)
        {
            _logger.LogError("Exception: {message}", e.Message);
            await _alertService.DisplayAlert("Email Problem",
                "Something went wrong when we tried to create your support email.\nPlease try again later.", "OK");
        }
    }

    /// <summary>
    /// A percent from 0 to 100 becomes the bar's 0 to 1.
    /// </summary>
    private void ShowProgress(double percent, string status)
    {
        Progress = percent / 100;
        DownloadStatusLabel = status;
    }
}
