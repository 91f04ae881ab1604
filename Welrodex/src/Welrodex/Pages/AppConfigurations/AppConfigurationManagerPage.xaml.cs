/*
 * Manages the configurations the content server offers this app, grouped by the grouping given (or
 * all of them): each can be downloaded, updated, opened, cancelled while downloading, or deleted.
 * Downloads go through the download queue, whose state changes show on the list; a finished one
 * reloads the list. With AutoDownloadAll set, every configuration not yet installed is queued when
 * the page appears.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Welrodex.Services.Generic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Welrodex.Pages.AppConfigurations;

public sealed partial class AppConfigurationManagerPage : ContentPage
{
    private readonly IAlertService _alertService;
    private readonly IAppConfigurationGroupingService _appConfigurationGroupingService;
    private readonly IConnectivityService _connectivityService;
    private readonly IDownloadQueueService _downloadQueueService;
    private readonly IEmcmsService _emcmsService;
    private readonly ILogger<AppConfigurationManagerPage> _logger;
    private readonly INavigationService _navigationService;

    /// <summary>
    /// The grouping the loaded list is arranged by; it is passed unchanged to the grouping service
    /// on every load.
    /// </summary>
    private readonly Guid _groupingId;

    /// <summary>
    /// The list from the last load; state events and Download All look configurations up here, so
    /// before the first load finishes they find nothing.
    /// </summary>
    private List<AppConfiguration> _configurations = [];

    /// <summary>
    /// When set, every configuration not yet installed is queued for download when the page appears.
    /// </summary>
    public bool AutoDownloadAll { get; set; }

    public AppConfigurationManagerPage(Guid groupingId, NavigationParameter? parameters = null)
    {
        // Services come from App.ServiceProvider rather than from constructor parameters, so the
        // page can be created with new and only a grouping id.
        _alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
        _appConfigurationGroupingService = App.ServiceProvider.GetRequiredService<IAppConfigurationGroupingService>();
        _connectivityService = App.ServiceProvider.GetRequiredService<IConnectivityService>();
        _downloadQueueService = App.ServiceProvider.GetRequiredService<IDownloadQueueService>();
        _emcmsService = App.ServiceProvider.GetRequiredService<IEmcmsService>();
        _logger = App.ServiceProvider.GetRequiredService<ILogger<AppConfigurationManagerPage>>();
        _navigationService = App.ServiceProvider.GetRequiredService<INavigationService>();

        _groupingId = groupingId;

        InitializeComponent();

        // The caller's title wins; with no parameters, or no title in them, the page is called
        // Downloads.
        Title = parameters?.ContentPageTitle ?? "Downloads";

        // The setting is read once here, so changing it later only shows on pages created
        // afterwards.
        if (App.ServiceProvider.GetRequiredService<IAppSettingsService>().EmcmsPageDownloadAllButtonVisible)
        {
            ToolbarItems.Add(new ToolbarItem
            {
                Text = "Download All",
                Order = ToolbarItemOrder.Primary,
                Command = new Command(async () => await DownloadAll())
            });
        }
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        // Subscribing before the load means no state change is missed while it runs; each
        // OnAppearing adds the handler again, which OnDisappearing balances.
        _downloadQueueService.StateChanged += OnDownloadStateChanged;

        await LoadConfigurations();

        if (AutoDownloadAll)
        {
            // Cleared before queuing so that appearing again, for instance after returning from a
            // configuration, does not queue everything a second time.
            AutoDownloadAll = false;
            await DownloadAll();
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        // The queue is a singleton, so without this its event would keep a reference to the hidden
        // page and go on updating it.
        _downloadQueueService.StateChanged -= OnDownloadStateChanged;
    }

    private async Task LoadConfigurations()
    {
        try
        {
            // The returned configurations' download flags are set from the queue below, which lets
            // a running or queued download keep its progress and label across a reload.
            _configurations = await _emcmsService.GetAppConfigurationsAsync();

            // Downloads still running or queued keep showing their state
            foreach (var configuration in _configurations)
            {
                var state = _downloadQueueService.GetDownloadState(configuration.AppConfigurationId);
                // No state means the queue does not know this configuration, and its own values
                // stand.
                if (state == null)
                {
                    continue;
                }

                configuration.IsBusy = state.IsBusy;
                configuration.IsQueued = state.IsQueued;
                configuration.Progress = state.Progress;
                configuration.ProgressLabel = state.ProgressLabel;
            }

            // Groups are built from this load by the chosen grouping; the label text below is the
            // one for a successful but empty result.
            ConfigurationsView.ItemsSource = await _appConfigurationGroupingService.GetAppConfigurationGroupsAsync(_configurations, _groupingId);
            EmptyLabel.Text = "No configurations are available.";
        }
        catch (Exception e)
        {
            // ItemsSource keeps whatever the last successful load set; only the label text
            // changes.
            _logger.LogError("Exception: {message}", e.Message);
            EmptyLabel.Text = "The configurations could not be loaded.";
        }
    }

    private void OnDownloadStateChanged(object? sender, DownloadStateChangedEventArgs eventArgs)
    {
        // The queue may raise the event off the UI thread, so the lookup and the property changes
        // run on the main thread.
        MainThread.BeginInvokeOnMainThread(async () =>
        {
            // Events for configurations not in the loaded list are dropped.
            var configuration = _configurations.FirstOrDefault(x => x.AppConfigurationId == eventArgs.ConfigurationId);
            if (configuration == null)
            {
                return;
            }

            // Computed before the flags are overwritten, since it compares old with new: a
            // configuration that was busy and is now reported neither busy nor queued gives true
            // and reloads the list; a progress event while still busy gives false.
            var finished = (configuration.IsBusy || configuration.IsQueued) && !eventArgs.IsBusy && !eventArgs.IsQueued;

            configuration.IsBusy = eventArgs.IsBusy;
            configuration.IsQueued = eventArgs.IsQueued;
            configuration.Progress = eventArgs.Progress;
            configuration.ProgressLabel = eventArgs.ProgressLabel;

            if (finished)
            {
                await LoadConfigurations();
            }
        });
    }

    private async Task DownloadAll()
    {
        // DownloadButtonVisible marks the configurations the bulk download picks up.
        var notInstalled = _configurations.Where(x => x.DownloadButtonVisible).ToList();

        // The connection check runs once for the whole batch and is skipped when nothing is left
        // to queue.
        if (notInstalled.Count == 0 || !await CanDownload())
        {
            return;
        }

        foreach (var configuration in notInstalled)
        {
            // Queued one at a time with the same arguments as a single Download tap.
            await _downloadQueueService.EnqueueDownloadAsync(configuration, false, true);
        }
    }

    /// <summary>
    /// Downloads need a connection; off Wi-Fi the user is asked first.
    /// </summary>
    private async Task<bool> CanDownload()
    {
        if (!_connectivityService.IsConnected)
        {
            await _alertService.DisplayConnectivityAlertAsync();
            return false;
        }

        // A Wi-Fi profile among the active ones skips the prompt; on any other connection the
        // speed alert's answer decides.
        return Connectivity.Current.ConnectionProfiles.Contains(ConnectionProfile.WiFi)
               || await _alertService.DisplayConnectionSpeedAlertAsync();
    }

    private async void OnConfigurationTapped(object? sender, TappedEventArgs eventArgs)
    {
        // Taps on an item whose download is running or queued are ignored, so a second tap cannot
        // queue it twice.
        if ((sender as BindableObject)?.BindingContext is not AppConfiguration configuration
            || configuration.IsBusy || configuration.IsQueued)
        {
            return;
        }

        try
        {
            // With no installed version a tap starts the download instead of opening the
            // configuration.
            if (string.IsNullOrEmpty(configuration.CurrentlyInstalledVersion))
            {
                if (await CanDownload())
                {
                    await _downloadQueueService.EnqueueDownloadAsync(configuration, false, true);
                }

                return;
            }

            await _navigationService.AppConfigurationNavigationHandler(configuration,
                new NavigationParameter { ContentPageTitle = configuration.DisplayTitle });
        }
        catch (Exception e)
        {
            _logger.LogError("Exception: {message}", e.Message);
            await _alertService.DisplayAlert("Error", $"{configuration.DisplayTitle} could not be opened.", "OK");
        }
    }

    private async void OnDownloadClicked(object? sender, EventArgs eventArgs)
    {
        if ((sender as BindableObject)?.BindingContext is AppConfiguration configuration && await CanDownload())
        {
            await _downloadQueueService.EnqueueDownloadAsync(configuration, false, true);
        }
    }

    private async void OnUpdateClicked(object? sender, EventArgs eventArgs)
    {
        if ((sender as BindableObject)?.BindingContext is AppConfiguration configuration && await CanDownload())
        {
            // The same queue call as Download, with true as the second argument.
            await _downloadQueueService.EnqueueDownloadAsync(configuration, true, true);
        }
    }

    private async void OnDeleteClicked(object? sender, EventArgs eventArgs)
    {
        if ((sender as BindableObject)?.BindingContext is not AppConfiguration configuration)
        {
            return;
        }

        // The list is reloaded after a delete so the item's buttons and state come from the server
        // again.
        await _emcmsService.OnDeleteConfiguration(configuration);
        await LoadConfigurations();
    }

    private async void OnCancelClicked(object? sender, EventArgs eventArgs)
    {
        if ((sender as BindableObject)?.BindingContext is AppConfiguration configuration)
        {
            // Only asks the queue to cancel; the item's display changes through later state
            // events, not here.
            await _downloadQueueService.CancelDownloadAsync(configuration.AppConfigurationId);
        }
    }

    private void OnDetailsClicked(object? sender, EventArgs eventArgs)
    {
        if ((sender as BindableObject)?.BindingContext is AppConfiguration configuration)
        {
            _navigationService.AppConfigurationDetailsNavigationHandler(configuration,
                new NavigationParameter { ContentPageTitle = configuration.DisplayTitle });
        }
    }
}
