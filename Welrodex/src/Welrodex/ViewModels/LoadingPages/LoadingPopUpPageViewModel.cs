/*
 * Runs a content package download or update inside a popup and then decides where the app goes
 * next. SetAppConfiguration stores the current and target configurations in static fields and runs
 * HandleProgress. HandleProgress checks connectivity and estimated storage, feeds DownloadProgress
 * messages into the progress properties, and passes the work to the content service with one
 * shared cancellation token. A cancellation, seen either through the token or as an
 * OperationCanceledException, deletes the partial target, saves the current configuration again
 * and closes the popup. On completion the popup closes first, then the flyout root is installed
 * and the help, tutorial or downloaded content page opens, or the default configuration is
 * restored after a failed download.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.Generic;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Models.Navigation;
using Welrodex.NativeOperations;
using Welrodex.Navigation;
using Welrodex.TeldeNor.Services;
using Welrodex.TeldeNor.Settings;
using Welrodex.Pages.Flyout;
using Welrodex.Settings;
using Welrodex.Utilities;

namespace Welrodex.ViewModels.LoadingPages;

public sealed partial class LoadingPopUpPageViewModel : ViewModelBase
{
    private readonly IAlertService _alertService;
    private readonly IAppConfigurationService _appConfigurationService;
    private readonly IAppSettingsService _appSettingsService;
    private readonly IConnectivityService _connectivityService;
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService;
    private readonly IEmcmsService _emcmsService;
    private readonly IFileAccessService _fileAccessService;
    private readonly IMessenger _messenger;
    private readonly INativeOperations _nativeOperations;
    private readonly INavigationService _navigationService;

    /// <summary>
    /// Created once per instance and never replaced, so after Cancel the token stays cancelled and
    /// this instance cannot run a second download.
    /// </summary>
    private CancellationTokenSource CancellationTokenSource { get; }

    [ObservableProperty]
    private double _currentActivityProgress;

    [ObservableProperty]
    private bool _progressRingVisible;

    [ObservableProperty]
    private bool _canBeDismissedByTappingOutsideOfPopup;

    [ObservableProperty]
    private string _downloadTargetLabel;

    [ObservableProperty]
    private double _progress;

    [ObservableProperty]
    private string _progressLabel;

    /// <summary>
    /// These are static, so they are shared by every instance, and each call to SetAppConfiguration
    /// overwrites what earlier popups stored.
    /// </summary>
    private static AppConfiguration _targetAppConfiguration;
    private static AppConfiguration _currentAppConfiguration;
    private static bool _preventNavigationAfterDownload;

    IPopupService _popupService;

    private bool _isDismissed;

    /// <summary>
    /// Only the popup service comes in through the constructor; every other dependency is resolved
    /// from App.ServiceProvider, so the container must be built before this view model is created.
    /// </summary>
    public LoadingPopUpPageViewModel(IPopupService popupService)
    {
        _popupService = popupService;
        _alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
        _appConfigurationService = App.ServiceProvider.GetRequiredService<IAppConfigurationService>();
        _appSettingsService = App.ServiceProvider.GetRequiredService<IAppSettingsService>();
        _connectivityService = App.ServiceProvider.GetRequiredService<IConnectivityService>();
        _contentDatabaseAccessService = App.ServiceProvider.GetRequiredService<IContentDatabaseAccessService>();
        _emcmsService = App.ServiceProvider.GetRequiredService<IEmcmsService>();
        _fileAccessService = App.ServiceProvider.GetRequiredService<IFileAccessService>();
        _messenger = App.ServiceProvider.GetRequiredService<IMessenger>();
        _nativeOperations = App.ServiceProvider.GetRequiredService<INativeOperations>();
        _navigationService= App.ServiceProvider.GetRequiredService<INavigationService>();
        _progressLabel = "Initializing...";

        CancellationTokenSource = new CancellationTokenSource();
    }

    /// <summary>
    /// Entry point for callers, which awaits the whole download, cleanup and navigation flow before
    /// it returns.
    /// </summary>
    public async Task SetAppConfiguration(AppConfiguration currentAppConfiguration, AppConfiguration targetAppConfiguration, bool isUpdate = false, bool preventNavigationAfterDownload = false, string contentTitle = null)
    {
        // setup static values to use during download and decompression activities
        _targetAppConfiguration = targetAppConfiguration;
        _currentAppConfiguration = currentAppConfiguration;

        // The no-navigation flag is only written for a fresh download, so during an update the
        // value left by an earlier call stays in effect.
        if (!isUpdate)
        {
            _preventNavigationAfterDownload = preventNavigationAfterDownload;
            DownloadTargetLabel = contentTitle ?? _targetAppConfiguration.DisplayTitle; // use name of configuration b/c user has not been navigated yet
        }
        else
        {
            // For example, a target file named default.zip shows "Updating", while any other file
            // name shows its display title.
            DownloadTargetLabel = _targetAppConfiguration.FileName.Contains("default") ? "Updating" : _targetAppConfiguration.DisplayTitle; // set target label to "update" if this is an initial update
        }

        await HandleProgress(isUpdate);
    }

    [RelayCommand]
    private async Task Dismiss()
    {
        // All of this runs on the main thread, and the popup is closed only after the optional
        // table and cache setup has finished.
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            if (_isDismissed)
            {
                return;
            }

            _isDismissed = true;

            if (AppInfo.PackageName == "com.gallaro.teldenor")
            {
                if (!TeldeNorSettings.StructureReady)
                {
                    await App.ServiceProvider.GetRequiredService<ITeldeNorDatabaseService>().InitializeTeldeNorTables();
                }

                if (!TeldeNorSettings.DataReady)
                {
                    await App.ServiceProvider.GetRequiredService<IDataFileService>().BuildShellCache();
                }
            }

            ProgressRingVisible = false;
            // Stops progress messages from reaching this instance, which balances the Register
            // call made in HandleProgress.
            _messenger.Unregister<DownloadProgress>(this);

            await _popupService.ClosePopupAsync();
        });
    }

    private async Task HandleProgress(bool isUpdate)
    {
        // SetAppConfiguration must run first, because every later step reads the static target.
        if (_targetAppConfiguration == null)
        {
            throw new Exception();
        }

        var isSuccessful = false;

        try
        {
            if (!_connectivityService.IsConnected)
            {
                await _alertService.DisplayConnectivityAlertAsync();
                return;
            }

            // From this point on, the method calls Dismiss before it returns on every path except
            // the installed-app check.
            ProgressRingVisible = true;

            _messenger.Register<DownloadProgress>(this, (_, message) =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Percent values from 0 to 100 become a 0 to 1 fraction, so a message with 45
                    // sets Progress to 0.45.
                    Progress = message.ProgressValue / 100;
                    ProgressLabel = message.StatusValue;
                });
            });

            var availableAppDataSpace = _nativeOperations.GetAvailableStorageSpace();

            // The estimate is 2.2 times the package size plus a fixed number of bytes; for
            // example, a size of 100,000,000 gives 220,000,000 + 7,487,095 = 227,487,095.
            var spaceToDownloadAndDeflateConfiguration = (long)((_targetAppConfiguration.Size * 1.2) + 7487095 + _targetAppConfiguration.Size);

            var targetSize = EmcmsSizeUtility.GetSizeUnits(spaceToDownloadAndDeflateConfiguration, 1);

            // An estimate equal to the free space also counts as too little.
            if (spaceToDownloadAndDeflateConfiguration >= availableAppDataSpace)
            {
                await _alertService.DisplayAlert("Error", $"You must free up {targetSize} of space in order to download content", "Ok");
                await Dismiss();
                return;
            }

            _targetAppConfiguration.IsBusy = true;
            // The update branch never assigns this flag, so an update counts as successful unless
            // an exception is thrown.
            isSuccessful = true;

            var cancellationToken = CancellationTokenSource.Token;

            // Progress reports are sent out through the messenger, and the handler registered
            // above applies them to the bound properties on the main thread.
            Progress<DownloadProgressInfo> progress = new(progressInfo =>
            {
                _messenger.Send(new DownloadProgress(progressInfo.Percent, progressInfo.Status));
            });

            if (isUpdate)
            {
                // Cancel sets this flag back to false.
                App.ServiceProvider.GetRequiredService<INavigationService>().UpdatePrompted = true;

                await _emcmsService.OnUpdateConfiguration(_targetAppConfiguration, cancellationToken, progress);
            }
            else
            {
                isSuccessful = await _emcmsService.BeginDownloadProcess(_targetAppConfiguration, cancellationToken, progress);
            }

            // Check if user cancelled during download/processing
            if (cancellationToken.IsCancellationRequested)
            {
                // Clean up partially downloaded files
                await _emcmsService.OnDeleteConfiguration(_targetAppConfiguration, true, false);

                // Without a current configuration there is nothing to restore, and only the
                // partial target is deleted.
                if (_currentAppConfiguration != null)
                {
                    // Restore current configuration
                    await _appConfigurationService.AddUpdateAsync(_currentAppConfiguration);
                }

                _targetAppConfiguration.IsBusy = false;
                await Dismiss();
                return;
            }

            if (!isUpdate)
            {
                // A fresh download is saved as a configuration only when it succeeded, the app is
                // installed and a configuration has been booted before.
                if (isSuccessful && (!UserSettings.AppIsInstalled || Guid.Parse(UserSettings.LastBootedAppConfigurationId) == Guid.Empty))
                {
                    return;
                }

                if (isSuccessful)
                {
                    await _appConfigurationService.AddUpdateAsync(_targetAppConfiguration);
                }
            }
        }
        catch (OperationCanceledException)
        {
            // User cancelled - ensure cleanup happens
            await _emcmsService.OnDeleteConfiguration(_targetAppConfiguration, true, false);

            if (_currentAppConfiguration != null)
            {
                await _appConfigurationService.AddUpdateAsync(_currentAppConfiguration);
            }

            // Clears the busy flag set before the download so that the target is no longer marked
            // as in progress.
            _targetAppConfiguration.IsBusy = false;
            await Dismiss();
            return;
        }

        // Both finished updates and finished downloads close the popup before any navigation
        // starts.
        await Dismiss();

        if (isUpdate)
        {
            await Task.Delay(200);

            // Any target other than default.zip resets the window to the flyout root so that the
            // new content is used.
            if (!_targetAppConfiguration.FileName.Contains("default.zip")) // if the user was downloading something, then update our destination to flyout
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (Application.Current != null)
                    {
                        Application.Current.Windows[0].Page = new FlyoutPageBase();
                    }
                });
            }
            else // otherwise, it was a basic update request, and we will stay where we are
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // With no installed app, or with an empty last-booted configuration id, the
                    // update leaves the current page as it is.
                    if (!UserSettings.AppIsInstalled || Guid.Parse(UserSettings.LastBootedAppConfigurationId) == Guid.Empty)
                    {
                        return;
                    }

                    var parameter = new NavigationParameter()
                    {
                        ContentPageTitle = _appSettingsService.HelpPageTitle,
                        PushToRoot = true
                    };

                    // Tutorials open only when they are enabled and their resource folder exists;
                    // otherwise the help page is pushed to the root.
                    var helpTutorialsAreInstalled = _fileAccessService.DirectoryExists(_appSettingsService.TutorialResourcesLocation);

                    if (Application.Current != null)
                    {
                        // Replacing the window's page discards the old navigation stack before the
                        // help or tutorial page is pushed.
                        Application.Current.Windows[0].Page = new FlyoutPageBase();
                    }

                    if (_appSettingsService.EnableTutorials
                        && helpTutorialsAreInstalled)
                    {
                        _navigationService.TutorialPageNavigationHandler();
                    }
                    else
                    {
                        _navigationService.GenericInterfacePageNavigationHandler(_appSettingsService.HelpPageLocation, parameter);
                    }
                });
            }
        }
        else
        {
            // The flag is read and then cleared at once, so it affects only this one completion.
            var wasUpdate = Preferences.Get(@"isUpdate", false);
            Preferences.Set(@"isUpdate", false);

            // A failed fresh download closes the content database, makes the default configuration
            // active and then calls Cancel, which restores the current configuration and dismisses
            // the popup.
            if (!isSuccessful && !wasUpdate)
            {
                var defaultConfiguration = await _appConfigurationService.GetDefaultAppConfigurationAsync();
                await _contentDatabaseAccessService.CleanupAndShutdownAsync();
                _appConfigurationService.Set(defaultConfiguration);

                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await Cancel();

                    if (Application.Current != null)
                    {
                        Application.Current.Windows[0].Page = new FlyoutPageBase();
                    }
                });
            }
            else
            {
                // Callers that asked for no navigation only get the popup closed.
                if (_preventNavigationAfterDownload) return;

                // Only these three configuration types become the active configuration; any other
                // type is passed straight to navigation without a switch.
                if (_targetAppConfiguration.ConfigurationType == EmcmsObject.ConfigurationType.Normal
                    || _targetAppConfiguration.ConfigurationType == EmcmsObject.ConfigurationType.Qdc
                    || _targetAppConfiguration.ConfigurationType == EmcmsObject.ConfigurationType.Qpi)
                {
                    // Close the old database before switching to prevent locks
                    await _contentDatabaseAccessService.CleanupAndShutdownAsync();
                    _appConfigurationService.Set(_targetAppConfiguration); // will allow CDA service to open the database
                }

                await Task.Delay(200);

                // The label is reused as the page title, so the content title passed by the
                // caller, or else the display title, reaches the opened page.
                await _navigationService.AppConfigurationNavigationHandler(_targetAppConfiguration, new NavigationParameter()
                {
                    ContentPageTitle = DownloadTargetLabel
                });
            }
        }
    }

    [RelayCommand]
    private async Task Cancel()
    {
        // Cancelling the shared token makes the running service call stop, and HandleProgress then
        // performs the deletion and rollback.
        await CancellationTokenSource.CancelAsync();
        // The configuration is restored only when both configurations are known, so a fresh
        // download with no current configuration skips this step.
        if (_currentAppConfiguration != null && _targetAppConfiguration != null)
        {
            _targetAppConfiguration.IsBusy = false;
            await _appConfigurationService.AddUpdateAsync(_currentAppConfiguration);
            App.ServiceProvider.GetRequiredService<INavigationService>().UpdatePrompted = false;
        }
        await Dismiss();
    }
}
