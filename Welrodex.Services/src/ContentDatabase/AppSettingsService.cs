using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Microsoft.Extensions.Logging;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;


namespace Welrodex.Services.ContentDatabase;

/// <summary>
/// Service for app settings from the db
/// </summary>
public sealed class AppSettingsService : IAppSettingsService
{
    private static readonly Dictionary<string, ApplicationSetting> Cache = new Dictionary<string, ApplicationSetting>();

    private IContentDatabaseAccessService _contentDatabaseAccessService;

    private ILogger<AppSettingsService> _logger;

    /// <summary>
    /// Returns the app type based on the setting in ApplicationSetting located in the appropriate MobileConfiguration database
    /// </summary>
    public ApplicationSetting.ApplicationType AppType
    {
        get
        {
            ApplicationSetting.ApplicationType appType = _getAppType();
            if (appType != ApplicationSetting.ApplicationType.Error)
            {
                return appType;
            }
            int tries = 0;
            while (tries < 5)
            {
                tries++;
                _logger.LogDebug("Retrying AppType - attempt {tries} out of {maxTries}", tries, 5);
                ResetCache();
                Task.Yield();
                Task.Delay(1000).Wait();
                appType = _getAppType();
                if (appType != ApplicationSetting.ApplicationType.Error)
                {
                    _logger.LogDebug("Successfully retrieved value \"{out}\" from the db.", appType);
                    return appType;
                }
            }
            _logger.LogWarning("Warning: Retrieving \"ApplicationType\" from the \"ApplicationSetting\" table has failed. Returning default value: \"Reference\"");
            return ApplicationSetting.ApplicationType.Reference;
        }
    }

    /// <summary>
    /// Returns the app version icon location
    /// </summary>
    public string AppVersionIconPath => GetStringValueForSettingByNameWithDefault("AppVersionIconPath", "/html/images");

    /// <summary>
    /// Returns the back button text for navigation bars
    /// </summary>
    public string BackButtonText => GetStringValueForSettingByNameWithDefault("BackButtonText", "Back");

    /// <summary>
    /// Returns the category panel color
    /// </summary>
    public string CategoryPanelColor => GetStringValueForSettingByNameWithDefault("CategoryPanelColor", "#000000");

    /// <summary>
    /// Returns the CollapsableContent setting
    /// </summary>
    public bool CollapsableContent => GetBooleanValueForSettingByName("CollapsableContent");

    /// <summary>
    /// Returns the maximum length of the name for course completion
    /// </summary>
    public int CompletionPageNameEntryMaxLength => GetIntValueForSettingByNameWithDefault("CompletionPageNameEntryMaxLength", 100);

    /// <summary>
    /// Returns the due date for the course
    /// </summary>
    public string CourseDueDate => GetStringValueForSettingByNameWithDefault("CourseDueDate", "2016-10-21T13:27:25Z");

    /// <summary>
    /// Returns the EMCMS configuration update message
    /// </summary>
    public string EmcmsConfigurationUpdateMessage => GetStringValueForSettingByNameWithDefault("MCMConfigurationUpdateMessage", string.Empty, cascade: true);

    /// <summary>
    /// Returns the EMCMS page download all button visibility
    /// </summary>
    public bool EmcmsPageDownloadAllButtonVisible => GetBooleanValueForSettingByName("EMCMSPageDownloadAllButtonVisible");

    /// <summary>
    /// Returns the setting for enabling category gestures
    /// </summary>
    public bool EnableCategoryGesture
    {
        get
        {
            bool result;
            if (bool.TryParse(GetStringValueForSettingByNameWithDefault("EnableCategoryGesture", "true", cascade: true), out result))
            {
                return result;
            }
            return true;
        }
    }

    /// <summary>
    /// Returns the setting for enabling favorites
    /// </summary>
    public bool EnableFavorites => GetBooleanValueForSettingByName("EnableFavorites");

    /// <summary>
    /// Returns the setting for enabling full screen UI fade out
    /// </summary>
    public bool EnableFullScreenUiFadeOut => GetBooleanValueForSettingByName("EnableFullScreenUIFadeOut");

    /// <summary>
    /// Returns the setting for enabling notes
    /// </summary>
    public bool EnableNotes => GetBooleanValueForSettingByName("EnableNotes");

    /// <summary>
    /// Returns the setting for enabling a privacy policy
    /// </summary>
    public bool EnablePrivacyPolicy => GetBooleanValueForSettingByName("EnablePrivacyPolicy");

    /// <summary>
    /// Returns the setting for enabling a toggle for the UI
    /// </summary>
    public bool EnableToggleUiButton => GetBooleanValueForSettingByName("EnableToggleUIButton");

    /// <summary>
    /// Returns the favorites category icon location
    /// </summary>
    public string FavoritesCategoryIconLocation => GetStringValueForSettingByName("FavoritesCategoryIconLocation");

    /// <summary>
    /// Returns the location for the file key group index JSON
    /// </summary>
    public string FileKeyGroupIndexJsonLocation => GetStringValueForSettingByNameWithDefault("FilekeyGroupIndexJsonLocation", "FilekeyGroupIndex.json");

    /// <summary>
    /// Returns the full screen UI fade out timeout
    /// </summary>
    public string FullScreenUiFadeOutTimeout => GetStringValueForSettingByNameWithDefault("FullScreenUIFadeOutTimeout", "3000");

    /// <summary>
    /// Returns the help page toolbar icon location
    /// </summary>
    public string HelpPageIconLocation => GetStringValueForSettingByName("HelpPageIconLocation");

    /// <summary>
    /// Returns the help page location for the current configuration
    /// </summary>
    public string HelpPageLocation => GetStringValueForSettingByNameWithDefault("HelpPageLocation", "html/welcome.html");

    /// <summary>
    /// Returns the help page title
    /// </summary>
    public string HelpPageTitle => GetStringValueForSettingByNameWithDefault("HelpPageTitle", "Help");

    /// <summary>
    /// Returns the HideConfigurationTitleLabel setting
    /// </summary>
    public bool HideConfigurationTitleLabel => GetBooleanValueForSettingByName("HideConfigurationTitleLabel");

    /// <summary>
    /// Returns the HideMainSearchBar setting
    /// </summary>
    public bool HideMainSearchBar => GetBooleanValueForSettingByName("HideMainSearchBar");

    /// <summary>
    /// Returns the HideNavBarBackButtonText setting
    /// </summary>
    public bool HideNavBarBackButtonText => GetBooleanValueForSettingByName("HideNavBarBackButtonText");

    /// <summary>
    /// Returns the installation progress bar color
    /// </summary>
    public string InstallationProgressBarColor => GetStringValueForSettingByNameWithDefault("InstallationProgressBarColor", NavigationBarTintColor);

    /// <summary>
    /// Returns the LaunchAllWebLinksExternally setting
    /// </summary>
    public bool LaunchAllWebLinksExternally => GetBooleanValueForSettingByName("LaunchAllWebLinksExternally");

    /// <summary>
    /// Returns the main CSS file name
    /// </summary>
    public string MainCssFile => GetStringValueForSettingByName("MainCssFile");

    /// <summary>
    /// Returns the navigation bar color
    /// </summary>
    public string NavigationBarColor => GetStringValueForSettingByNameWithDefault("NavigationBarColor", "#003366");

    /// <summary>
    /// Returns the navigation bar tint color
    /// </summary>
    public string NavigationBarTintColor => GetStringValueForSettingByNameWithDefault("NavigationBarTintColor", "#fff");

    /// <summary>
    /// The url for feedback from within the app
    /// </summary>
    public string OnlineFeedbackPortalUrl => GetStringValueForSettingByNameWithDefault("OnlineFeedbackPortalUrl", string.Empty);

    /// <summary>
    /// Returns the OpenInternalPageOnNewWindow setting
    /// </summary>
    public bool OpenInternalPageOnNewWindow => GetBooleanValueForSettingByName("OpenInternalPageOnNewWindow");

    /// <summary>
    /// Returns the phone style back button for tablets setting
    /// </summary>
    public bool PhoneStyleHomeButtonForTablets => GetBooleanValueForSettingByName("PhoneStyleHomeButtonForTablets");

    /// <summary>
    /// The message to display when navigating away from a page with the navigation warning widget
    /// </summary>
    public string PiiDisclosureWarningMessage => GetStringValueForSettingByNameWithDefault("PIIDisclosureWarningMessage", "The Dept. of the Navy defines PII as:\nPersonal information about an individual that identifies, links, relates, or is unique to, or describes him or her, such as a social security number; age; marital status; race; salary; home phone numbers; other demographic, biometric, personnel, medical, and financial information, or similar information.");

    /// <summary>
    /// The title to display when navigating away from a page with the navigation warning widget
    /// </summary>
    public string PiiDisclosureWarningTitle => GetStringValueForSettingByNameWithDefault("PIIDisclosureWarningTitle", "Warning: do not transmit PII");

    /// <summary>
    /// The privacy policy location
    /// </summary>
    public string PrivacyPolicyLocation => GetStringValueForSettingByName("PrivacyPolicyLocation");

    /// <summary>
    /// The placeholder text for search bars
    /// </summary>
    public string SearchBarPlaceholderText => GetStringValueForSettingByNameWithDefault("SearchBarPlaceholderText", "Search");

    /// <summary>
    /// Returns the SetHasNavigationBar setting
    /// </summary>
    public bool SetHasNavigationBar
    {
        get
        {
            bool result;
            if (bool.TryParse(GetStringValueForSettingByNameWithDefault("SetHasNavigationBar", "true", cascade: true), out result))
            {
                return result;
            }
            return true;
        }
    }

    /// <summary>
    /// Returns the setting for showing the warning when exiting the app abruptly
    /// </summary>
    public bool ShowBackButtonExitWarning
    {
        get
        {
            bool result;
            if (bool.TryParse(GetStringValueForSettingByNameWithDefault("ShowBackButtonExitWarning", "true", cascade: true), out result))
            {
                return result;
            }
            return true;
        }
    }

    /// <summary>
    /// Returns the "show category title on collapsible pages" setting
    /// </summary>
    public bool ShowCategoryTitleOnCollapsiblePage
    {
        get
        {
            if (AppType != ApplicationSetting.ApplicationType.Reference)
            {
                return GetBooleanValueForSettingByName("ShowCategoryTitleOnCollapsiblePage");
            }
            return false;
        }
    }

    /// <summary>
    /// Returns the "show content icons" setting
    /// </summary>
    public bool ShowContentIcons => GetBooleanValueForSettingByName("ShowContentIcons");

    /// <summary>
    /// Returns indicator for single category tabs
    /// </summary>
    public bool SingleCategory => GetBooleanValueForSettingByName("SingleCategory");

    /// <summary>
    /// Returns the webview swipe threshold
    /// </summary>
    public int WebviewSwipeThreshold => GetIntValueForSettingByNameWithDefault("WebviewSwipeThreshold", 100);

    /// <summary>
    /// Returns the completion certificate date format
    /// </summary>
    public string CompletionCertificateCompletionDateFormat => GetStringValueForSettingByNameWithDefault("CompletionCertificateCompletionDateFormat", "MM/dd/yyyy", cascade: true);

    /// <summary>
    /// Returns the location for the troubleshoot page for the completion certificate date
    /// </summary>
    public string CompletionCertificateTroubleshootPageLocation => GetStringValueForSettingByNameWithDefault("CompletionCertificateTroubleshootPageLocation", "RequiredAssets.certificateTroubleshoot.pdf", cascade: true);

    /// <summary>
    /// Returns the email subject header for the course completion email
    /// </summary>
    public string CourseCompletionEmailSubject => GetStringValueForSettingByName("CourseCompletionEmailSubject");

    /// <summary>
    /// Returns the recipient email when sending a course completion email
    /// </summary>
    public string CourseCompletionRecipientEmail => GetStringValueForSettingByName("CourseCompletionRecipientEmail");

    /// <summary>
    /// Returns the course logo image location
    /// </summary>
    public string CourseLogoImageLocation => GetStringValueForSettingByName("CourseLogoImageLocation");

    /// <summary>
    /// Returns the course number
    /// </summary>
    public string CourseNumber => GetStringValueForSettingByName("CourseNumber");

    /// <summary>
    /// Returns the secondary course logo image location
    /// </summary>
    public string CourseSecondaryLogoImageLocation => GetStringValueForSettingByName("CourseSecondaryLogoImageLocation");

    /// <summary>
    /// Returns the course title
    /// </summary>
    public string CourseTitle => GetStringValueForSettingByName("CourseTitle");

    /// <summary>
    /// Returns the default message to use when the app prevents navigation
    /// </summary>
    public string DefaultNavigationPreventionMessage => GetStringValueForSettingByNameWithDefault("DefaultNavigationPreventionMessage", "You may only view slides that you have already viewed");

    /// <summary>
    /// Returns the EnableCourseCompletion setting
    /// </summary>
    public bool EnableCourseCompletion => GetBooleanValueForSettingByName("EnableCourseCompletion");

    /// <summary>
    /// Returns the EnableCourseCompletionEmail setting
    /// </summary>
    public bool EnableCourseCompletionEmail => GetBooleanValueForSettingByName("EnableCourseCompletionEmail");

    /// <summary>
    /// Returns the EnableOverallQuestionnaireScoreReview setting
    /// </summary>
    public bool EnableOverallQuestionnaireScoreReview => GetBooleanValueForSettingByName("EnableOverallQuestionnaireScoreReview");

    /// <summary>
    /// Returns the EnableRestartCourse setting
    /// </summary>
    public bool EnableRestartCourse => GetBooleanValueForSettingByName("EnableRestartCourse");

    /// <summary>
    /// Returns the EnableViewedContentTracking setting
    /// </summary>
    public bool EnableViewedContentTracking => GetBooleanValueForSettingByName("EnableViewedContentTracking");

    /// <summary>
    /// Returns the HideBeginCourseButton setting
    /// </summary>
    public bool HideBeginCourseButton => GetBooleanValueForSettingByName("HideBeginCourseButton");

    /// <summary>
    /// Returns the hours to lock modules for
    /// </summary>
    public int HoursToLockCourseModules => GetIntValueForSettingByNameWithDefault("HoursToLockCourseModules", 0);

    /// <summary>
    /// Returns the QuestionnaireShowAllQuestions setting
    /// </summary>
    public bool QuestionnaireShowAllQuestions => GetBooleanValueForSettingByName("QuestionnaireShowAllQuestions");

    /// <summary>
    /// Returns the QuestionnaireHideAttemptSaveAlert setting
    /// </summary>
    public bool QuestionnaireHideAttemptSaveAlert => GetBooleanValueForSettingByName("QuestionnaireHideAttemptSaveAlert");

    /// <summary>
    /// Returns the RequireDODCertificates setting
    /// </summary>
    public bool RequireDodCertificates => GetBooleanValueForSettingByName("RequireDODCertificates");

    /// <summary>
    /// Returns the RetainViewedProgressOnConfigurationUpdate setting
    /// </summary>
    public bool RetainViewedProgressOnConfigurationUpdate => GetBooleanValueForSettingByName("RetainViewedProgressOnConfigurationUpdate", cascade: true, defaultValue: false);

    /// <summary>
    /// Returns the ScoreIsOverall setting
    /// </summary>
    public bool ScoreIsOverall => GetBooleanValueForSettingByName("ScoreIsOverall", cascade: true, defaultValue: false);

    /// <summary>
    /// Returns the SequentiallyLockCourseModules setting
    /// </summary>
    public bool SequentiallyLockCourseModules => GetBooleanValueForSettingByName("SequentiallyLockCourseModules");

    /// <summary>
    /// Returns the location for the Course Completion Certificate template
    /// </summary>
    public string TemplateCompletionCertificatePdfFileLocation => GetStringValueForSettingByNameWithDefault("TemplateCompletionCertificatePdfFileLocation", "DefaultCompletionCertificateTemplate.pdf");

    /// <summary>
    /// Returns the UsePercentageForNavigationIndex setting
    /// </summary>
    public bool UsePercentageForNavigationIndex => GetBooleanValueForSettingByName("UsePercentageForNavigationIndex");

    /// <summary>
    /// Returns the WipeViewedContentOnStart setting
    /// </summary>
    public bool WipeViewedContentOnStart => GetBooleanValueForSettingByName("WipeViewedContentOnStart");

    /// <summary>
    /// Returns the "filter content by roles" setting
    /// </summary>
    public bool FilterContentByRoles => GetBooleanValueForSettingByName("FilterContentByRoles");

    /// <summary>
    /// Returns the occupation search icon location
    /// </summary>
    public string OccupationSearchIconLocation => GetStringValueForSettingByName("OccupationSearchIconLocation");

    /// <summary>
    /// Returns the "roles as ratings" setting
    /// </summary>
    public bool RolesAsRatings => GetBooleanValueForSettingByName("RolesAsRatings");

    /// <summary>
    /// Returns the role label for the role selection page
    /// </summary>
    public string RoleLabel => GetStringValueForSettingByNameWithDefault("RoleLabel", "Country");

    /// <summary>
    /// Returns the "use role selection page" setting
    /// </summary>
    public bool UseRoleSelectionPage => GetBooleanValueForSettingByName("UseRoleSelectionPage");

    /// <summary>
    /// Returns the "skip role filtering for content" setting
    /// </summary>
    public bool SkipRoleFilteringForContent => GetBooleanValueForSettingByName("SkipRoleFilteringForContent");

    /// <summary>
    /// Returns the EnableTutorials setting
    /// </summary>
    public bool EnableTutorials
    {
        get
        {
            if (AppType != ApplicationSetting.ApplicationType.LearningCourse)
            {
                return GetBooleanValueForSettingByName("EnableTutorials");
            }
            return false;
        }
    }

    /// <summary>
    /// Returns the TutorialResourcesLocation setting
    /// </summary>
    public string TutorialResourcesLocation
    {
        get
        {
            string input;
            switch (AppType)
            {
                case ApplicationSetting.ApplicationType.LearningCourse:
                    input = "learningCourse";
                    break;
                case ApplicationSetting.ApplicationType.Tabs:
                    input = "tabs";
                    break;
                default:
                    input = "reference";
                    break;
            }
            return GetStringValueForSettingByNameWithDefault("TutorialResourcesLocation", "/tutorials/" + input);
        }
    }

    /// <summary>
    /// Returns the current tutorial content type
    /// </summary>
    public TutorialTypes TutType
    {
        get
        {
            string tutType = GetStringValueForSettingByName("TutType");
            if (tutType != "Slides")
            {
                if (tutType == "Videos")
                {
                    return TutorialTypes.Videos;
                }
                return TutorialTypes.Slides;
            }
            return TutorialTypes.Slides;
        }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public AppSettingsService(IContentDatabaseAccessService contentDatabaseAccessService, ILogger<AppSettingsService> logger)
    {
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _logger = logger;
    }

    /// <summary>
    /// Forces the services to reload values from the db on next access
    /// </summary>
    public void ResetCache()
    {
        Cache.Clear();
    }

    private ApplicationSetting.ApplicationType _getAppType()
    {
        try
        {
            string appType = GetStringValueForSettingByName("AppType");
            if (appType == "LearningCourse")
            {
                return ApplicationSetting.ApplicationType.LearningCourse;
            }
            if (appType == "Reference")
            {
                return ApplicationSetting.ApplicationType.Reference;
            }
            if (appType == "Tabs")
            {
                return ApplicationSetting.ApplicationType.Tabs;
            }
            return ApplicationSetting.ApplicationType.Unknown;
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            return ApplicationSetting.ApplicationType.Error;
        }
    }

    /// <summary>
    /// Returns the ApplicationType from the appropriate Configuration database
    /// </summary>
    public ApplicationSetting.ApplicationType GetAppTypeAsync()
    {
        try
        {
            string appType = GetStringValueForSettingByName("AppType");
            if (appType == "LearningCourse")
            {
                return ApplicationSetting.ApplicationType.LearningCourse;
            }
            if (appType == "Reference")
            {
                return ApplicationSetting.ApplicationType.Reference;
            }
            if (appType == "Tabs")
            {
                return ApplicationSetting.ApplicationType.Tabs;
            }
            return ApplicationSetting.ApplicationType.Unknown;
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            return ApplicationSetting.ApplicationType.Error;
        }
    }

    /// <summary>
    /// Get a setting by its specific name
    /// </summary>
    /// <param name="settingName">Name of the setting to retrieve</param>
    /// <param name="cascade">Whether or not to cascade through parent configs</param>
    /// <returns>The matching ApplicationSetting</returns>
    /// <exception cref="NullReferenceException">Could not get a database connection</exception>
    private ApplicationSetting GetSettingByName(string settingName, bool cascade = false)
    {
        SQLiteConnection connection = _contentDatabaseAccessService.GetConnection();
        if (connection == null)
        {
            throw new NullReferenceException("GetSettingByName: Current AppConfiguration database connection returned null.");
        }
        ApplicationSetting applicationSetting = connection.Table<ApplicationSetting>().FirstOrDefault(x => x.SettingName != null && x.SettingName.ToLower() == settingName.ToLower());
        if (applicationSetting == null && cascade)
        {
            applicationSetting = GetDefaultSettingByName(settingName);
        }
        return applicationSetting;
    }

    /// <summary>
    /// Get a default setting by its specific name
    /// </summary>
    /// <param name="settingName">Name of the setting to retrieve</param>
    /// <returns>The matching ApplicationSetting</returns>
    /// <exception cref="NullReferenceException">Could not get a database connection</exception>
    private ApplicationSetting GetDefaultSettingByName(string settingName)
    {
        return (_contentDatabaseAccessService.GetConnection() ?? throw new NullReferenceException("GetDefaultSettingByName: Current AppConfiguration database connection returned null.")).Table<ApplicationSetting>().FirstOrDefault(x => x.SettingName != null && x.SettingName.ToLower() == settingName.ToLower());
    }

    /// <summary>
    /// Get a boolean value for an app setting
    /// </summary>
    /// <param name="settingName">The name of the setting to get the value from</param>
    /// <param name="cascade">Whether or not to cascade through the hierarchy if it doesn't find the setting on the current config</param>
    /// <param name="defaultValue">The default value to return if it doesn't find a corresponding boolean setting</param>
    /// <returns>Either the value from the setting as a boolean or the default value</returns>
    public bool GetBooleanValueForSettingByName(string settingName, bool cascade = false, bool defaultValue = false)
    {
        bool result;
        if (!bool.TryParse(GetSettingByName(settingName, cascade)?.SettingValue, out result))
        {
            return defaultValue;
        }
        return result;
    }

    /// <summary>
    /// Get a string value for an app setting
    /// </summary>
    /// <param name="settingName">The name of the setting to get the value from</param>
    /// <param name="cascade">Whether or not to cascade through the hierarchy if it doesn't find the setting on the current config</param>
    /// <returns>Either the value from the setting or an empty string</returns>
    private string GetStringValueForSettingByName(string settingName, bool cascade = false)
    {
        ApplicationSetting setting = GetSettingByName(settingName, cascade);
        if (setting?.SettingValue == null)
        {
            return string.Empty;
        }
        return Regex.Unescape(setting.SettingValue);
    }

    /// <summary>
    /// Get a string value for an app setting with a default option
    /// </summary>
    /// <param name="settingName">The name of the setting to get the value from</param>
    /// <param name="defaultValue">The default value to return if it doesn't find a corresponding setting</param>
    /// <param name="cascade">Whether or not to cascade through the hierarchy if it doesn't find the setting on the current config</param>
    /// <returns>Either the value from the setting as a string or the default value</returns>
    public string GetStringValueForSettingByNameWithDefault(string settingName, string defaultValue, bool cascade = false)
    {
        string settingValue = GetStringValueForSettingByName(settingName, cascade);
        if (!string.IsNullOrEmpty(settingValue))
        {
            return settingValue;
        }
        return defaultValue;
    }

    /// <summary>
    /// Get an int value for an app setting
    /// </summary>
    /// <param name="settingName">The name of the setting to get the value from</param>
    /// <param name="defaultValue">The default value to return if it doesn't find a corresponding number</param>
    /// <returns>Either the value from the setting as an int or the default value</returns>
    private int GetIntValueForSettingByNameWithDefault(string settingName, int defaultValue)
    {
        if (string.IsNullOrEmpty(GetStringValueForSettingByName(settingName)))
        {
            return defaultValue;
        }
        int result;
        if (!int.TryParse(GetStringValueForSettingByName(settingName), out result))
        {
            return defaultValue;
        }
        return result;
    }

    /// <summary>
    /// Returns all Boolean settings within the ApplicationSetting db table
    /// </summary>
    public async Task<List<ApplicationSetting>> GetBooleanSettings()
    {
        var settings = await (await _contentDatabaseAccessService.GetAsyncConnection()).Table<ApplicationSetting>().ToListAsync();
        return settings.Where(x => bool.TryParse(x.SettingValue, out _)).ToList();
    }

    /// <summary>
    /// Update the boolean setting with the provided name
    /// </summary>
    public async Task UpdateBooleanSetting(string targetSettingName, bool value)
    {
        SQLiteAsyncConnection connection = await _contentDatabaseAccessService.GetAsyncConnection();
        ApplicationSetting setting = await connection.Table<ApplicationSetting>().FirstOrDefaultAsync(x => x.SettingName == targetSettingName);
        setting.SettingValue = value.ToString();
        await connection.UpdateAsync(setting);
    }
}
