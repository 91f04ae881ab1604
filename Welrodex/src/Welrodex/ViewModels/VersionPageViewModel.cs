/*
 * Fills bindable text for an about-style page from the app info and from the last booted app
 * configuration. It then asks the update service whether that configuration has a newer version.
 * MatchingConfig calls the configuration service again on every access, so each use in Appearing
 * and Update fetches the configuration anew. HasUpdates starts false and is set only by Appearing
 * or after a failed update, so the update option stays hidden until Appearing has run. Update asks
 * the user to confirm and then hands the configuration to navigation with a forced override.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Navigation;
using Welrodex.Settings;
using Welrodex.Utilities;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;

namespace Welrodex.ViewModels
{
    /// <summary>
    /// ViewModel to provide app and global configuration versioning data.
    /// </summary>
    public sealed partial class VersionPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for the <see cref="IAlertService"/>.
        /// </summary>
        private readonly IAlertService _alertService;

        /// <summary>
        /// Backing field for the <see cref="IAppConfigurationService"/>.
        /// </summary>
        private readonly IAppConfigurationService _appConfigurationService;

        /// <summary>
        /// Backing field for the <see cref="IAppInfo"/>.
        /// </summary>
        private readonly IAppInfo _appInfo;

        /// <summary>
        /// Backing field for the <see cref="IAppSettingsService"/>.
        /// </summary>
        private readonly IAppSettingsService _appSettingsService;

        /// <summary>
        /// Backing field for the <see cref="IEmcmsService"/>.
        /// </summary>
        private readonly IEmcmsService _emcmsService;

        /// <summary>
        /// Backing field for the <see cref="ILogger{TCategoryName}"/> used for logging.
        /// </summary>
        private readonly ILogger<VersionPageViewModel> _logger;

        /// <summary>
        /// Backing field for the <see cref="INavigationService"/>.
        /// </summary>
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Gets the app icon path.
        /// </summary>
        [ObservableProperty]
        private string _appIcon;

        /// <summary>
        /// Gets the app name.
        /// </summary>
        [ObservableProperty]
        private string _appName;

        /// <summary>
        /// Gets the app version.
        /// </summary>
        [ObservableProperty]
        private string _appVersion;

        /// <summary>
        /// Gets the copyright message.
        /// </summary>
        [ObservableProperty]
        private string _copyright;

        /// <summary>
        /// Gets the configuration name.
        /// </summary>
        [ObservableProperty]
        private string _configurationName;

        /// <summary>
        /// Gets the configuration version.
        /// </summary>
        [ObservableProperty]
        private string _configurationVersion;

        /// <summary>
        /// Gets the last modified date.
        /// </summary>
        [ObservableProperty]
        private string _lastModified;

        /// <summary>
        /// Gets a value that determines whether there's an update likely available or not.
        /// </summary>
        [ObservableProperty]
        private bool _hasUpdates;

        /// <summary>
        /// Gets a value that determines whether there a back button in the UI or not.
        /// </summary>
        [ObservableProperty]
        private bool _hasBackButton;

        /// <summary>
        /// Initialize a new instance of the <see cref="VersionPageViewModel"/> class.
        /// </summary>
        public VersionPageViewModel(IAlertService alertService, IAppConfigurationService appConfigurationService,
            IAppInfo appInfo, IAppSettingsService appSettingsService, IEmcmsService emcmsService,
            ILogger<VersionPageViewModel> logger, INavigationService navigationService)
        {
            _alertService = alertService;
            _appConfigurationService = appConfigurationService;
            _appInfo = appInfo;
            _appSettingsService = appSettingsService;
            _emcmsService = emcmsService;
            _logger = logger;
            _navigationService = navigationService;
            // The back button is shown by default. Appearing hides it only when the app runs as
            // the Boot application type.
            _hasBackButton = true;
        }

        /// <summary>
        /// Gets the boot configuration for compatibility checks.
        /// </summary>
        private AppConfiguration MatchingConfig => _appConfigurationService.GetLastBootedAppConfiguration();

        /// <summary>
        /// Gets the command for updating the loader app with a new version.
        /// </summary>
        [RelayCommand]
        private async Task Update()
        {
            try
            {
                // The prompt names MatchingConfig.Version as the target version, while Appearing
                // shows CurrentlyInstalledVersionLabel as the installed one.
                var message = $"Do you want to update {MatchingConfig.DisplayTitle} to the newest version of: {MatchingConfig.Version}?";
                var result = await _alertService.DisplayConfirmationAlert(message,
                    "Update Available", "Yes", "No");
                // Answering No returns with HasUpdates unchanged, so the update option stays
                // visible.
                if (!result)
                    return;

                // The work is handed to the navigation service as an update.
                // Nothing here resets HasUpdates after that call succeeds.
                await _navigationService.PrepareEmcmsObjectBeforeNavigation(MatchingConfig, isUpdate: true);
            }
            catch (Exception exception)
            {
                _logger.LogError("Exception: {message}.", exception.Message);
                // After a failure HasUpdates is set true so the update option is offered again.
                // Unlike in Appearing, the exception is not rethrown.
                HasUpdates = true;
            }
        }

        /// <summary>
        /// Gets the command for executing actions when the page appears.
        /// </summary>
        [RelayCommand]
        private async Task Appearing()
        {
            try
            {
                // Toggle back button on boot for not showing
                if (_appSettingsService.AppType == ApplicationSetting.ApplicationType.Boot)
                    HasBackButton = false;

                // Display the app information
                AppIcon = "icon.png";
                AppName = _appInfo.Name;
                AppVersion = _appInfo.VersionString;
                // The year comes from BuildSettings, so the text follows the build and not the
                // device clock.
                Copyright = $"© {BuildSettings.CopyrightYear} Example Publisher, " +
                    "on behalf of its members. All rights reserved.";

                // A null Title becomes an empty string before conversion. The converted title is
                // shown only when DisplayTitle is null, empty or whitespace; otherwise
                // DisplayTitle is used as it stands.
                var title = EmcmsTitleUtility.WelrodexUnicodeCharacterConverter(MatchingConfig.Title ?? string.Empty);
                ConfigurationName = string.IsNullOrWhiteSpace(MatchingConfig.DisplayTitle) ?
                    $"Title: {title}" : $"Title: {MatchingConfig.DisplayTitle}";
                ConfigurationVersion = $"Version: {MatchingConfig.CurrentlyInstalledVersionLabel}";
                // The format gives a two-digit day, a month abbreviation in the current culture
                // and a four-digit year.
                LastModified = $"Last Modified: {MatchingConfig.LastModified:dd MMM yyyy}";

                // Check for updates
                HasUpdates = await _emcmsService.CheckAppConfigurationForUpdate(MatchingConfig);
            }
            catch (Exception exception)
            {
                // Only debug builds also show the raw exception message in an alert, and that
                // alert is awaited before logging.
                if (DebugBuild)
                    await _alertService.DisplayAlert("Exception", exception.Message, "OK");

                _logger.LogError("Exception: {message}", exception.Message);
                // The exception is rethrown after logging, so the command surfaces the failure.
                // Properties set before the failing step keep their new values, and HasUpdates
                // keeps its previous value.
                throw;
            }
        }
    }
}
