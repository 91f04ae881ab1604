/*
 * Backs the app's root flyout page. VerifyPaths tells whether the active configuration's folders are
 * in place; GetMainPage builds the first detail page (the course tabs for a course, otherwise the help
 * page); CheckForUpdates asks the content server once per run whether the active configuration has a
 * newer version and offers to install it; VerifyTeldeNorDatabase imports the occupation data files
 * when the content database lacks them. The back button leaves the app from the root page.
 */
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Welrodex.Pages.LearningCourse;
using Welrodex.Pages.WebViews;
using Welrodex.Settings;
using Welrodex.TeldeNor.Services;
using Microsoft.Extensions.Logging;

namespace Welrodex.ViewModels.Flyout;

public sealed partial class FlyoutPageBaseViewModel : ViewModelBase
{
    private readonly IAlertService _alertService;
    private readonly IAppConfigurationService _appConfigurationService;
    private readonly IAppSettingsService _appSettingsService;
    private readonly IConnectivityService _connectivityService;
    private readonly IEmcmsService _emcmsService;
    private readonly IFileAccessService _fileAccessService;
    private readonly ILogger<FlyoutPageBaseViewModel> _logger;

    public FlyoutPageBaseViewModel(IAlertService alertService, IAppConfigurationService appConfigurationService,
        IAppSettingsService appSettingsService, IConnectivityService connectivityService, IEmcmsService emcmsService,
        IFileAccessService fileAccessService, ILogger<FlyoutPageBaseViewModel> logger)
    {
        _alertService = alertService;
        _appConfigurationService = appConfigurationService;
        _appSettingsService = appSettingsService;
        _connectivityService = connectivityService;
        _emcmsService = emcmsService;
        _fileAccessService = fileAccessService;
        _logger = logger;
    }

    /// <summary>
    /// True when a configuration has been set and its folder and databases are on the device.
    /// </summary>
    public bool VerifyPaths()
    {
        return !string.IsNullOrWhiteSpace(UserSettings.CurrentConfigRelativeFolder)
            && _fileAccessService.DirectoryExists(_fileAccessService.RootPath)
            && _fileAccessService.DirectoryExists(_fileAccessService.CurrentConfigDatabaseLocation);
    }

    /// <summary>
    /// The first detail page of the flyout: the course tabs in a course, otherwise the help page.
    /// </summary>
    public Page GetMainPage()
    {
        if (_appSettingsService.AppType is Models.ContentDatabase.ApplicationSetting.ApplicationType.Course
            or Models.ContentDatabase.ApplicationSetting.ApplicationType.LearningCourse)
        {
            return new CourseTabbedPage();
        }

        return new NavigationPage(new GenericInterfacePage(_appSettingsService.HelpPageLocation,
            new NavigationParameter { ContentPageTitle = _appSettingsService.HelpPageTitle }));
    }

    /// <summary>
    /// Once per run: when the active configuration has a newer version on the server, offers to update it.
    /// </summary>
    public async Task CheckForUpdates()
    {
        var navigationService = App.ServiceProvider.GetRequiredService<INavigationService>();

        if (navigationService.UpdatePrompted || !_connectivityService.IsConnected)
        {
            return;
        }

        navigationService.UpdatePrompted = true;

        try
        {
            var currentConfiguration = _appConfigurationService.GetLastBootedAppConfiguration();

            if (!await _emcmsService.CheckAppConfigurationForUpdate(currentConfiguration))
            {
                return;
            }

            var title = string.IsNullOrWhiteSpace(currentConfiguration.DisplayTitle)
                ? currentConfiguration.Title
                : currentConfiguration.DisplayTitle;

            if (!await _alertService.DisplayConfirmationAlert(
                    $"Do you want to update {title} to the newest version of: {currentConfiguration.Version}?",
                    "Update Available", "Yes", "No"))
            {
                return;
            }

            await navigationService.PrepareEmcmsObjectBeforeNavigation(currentConfiguration, true, currentConfiguration);
        }
        catch (Exception e)
        {
            _logger.LogError("Exception: {message}", e.Message);
        }
    }

    /// <summary>
    /// Builds the occupation tables and imports their data files when the content database lacks them.
    /// </summary>
    public async Task VerifyTeldeNorDatabase(Page page)
    {
        var teldeNorDatabaseService = App.ServiceProvider.GetRequiredService<ITeldeNorDatabaseService>();

        try
        {
            if (await teldeNorDatabaseService.VerifyDatafileImport())
            {
                return;
            }

            await _alertService.DisplayAlert("Updating",
                "The occupation data is being prepared. This may take a few minutes.", "OK");

            page.IsBusy = true;

            await teldeNorDatabaseService.InitializeTeldeNorTables();
            await App.ServiceProvider.GetRequiredService<IDataFileService>().BuildShellCache();
        }
        catch (Exception e)
        {
            _logger.LogError("Exception: {message}", e.Message);
            await _alertService.DisplayAlert("Error", "The occupation data could not be prepared.", "OK");
        }
        finally
        {
            page.IsBusy = false;
        }
    }

    /// <summary>
    /// Back on the root page of the app (no flyout open, nothing to go back to) leaves the app, after
    /// asking when the configuration wants that.
    /// </summary>
    [RelayCommand]
    private async Task BackButtonPressed(FlyoutPage flyoutPage)
    {
        if (flyoutPage.IsPresented
            || flyoutPage.Detail?.Navigation.NavigationStack.Count > 1
            || flyoutPage.Detail?.Navigation.ModalStack.Count > 0)
        {
            return;
        }

        if (_appSettingsService.ShowBackButtonExitWarning && !await _alertService.DisplayCloseAppConfirmationAlert())
        {
            return;
        }

        Application.Current?.Quit();
    }
}
