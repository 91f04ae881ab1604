/*
 * Exposes the application's configuration as static read-only properties, each resolving its value
 * on every access by asking ApplicationSettingLib for a setting by name, often with a fallback
 * value. No fields are kept, so nothing is cached here; AppType clears the library's cache through
 * ResetCache when it retries. Some properties are derived from others: AppType feeds
 * ShowCategoryTitleOnCollapsiblePage and TutorialResourcesLocation, NavigationBarTintColor
 * supplies InstallationProgressBarColor's fallback, and UseMCM decides how AppVersionIconPath is
 * built. The AppType setting has two readers: a synchronous one that retries with blocking delays,
 * and an async one that reports any failure as Error.
 */
using WELRODEX.Abstractions;
using WELRODEX.Data;
using WELRODEX.Data.Lib;
using WELRODEX.Dynamic;
using WELRODEX.Installation;
using WELRODEX.Utilities;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace WELRODEX.Settings
{
    /// <summary>
    /// Provides the application-level settings that can be used across
    /// the various application pages.
    /// </summary>
    public class ApplicationSettings
    {
        /// <summary>
        /// The embedded resource is read first; a null result fails the pattern match and an empty
        /// string fails the emptiness test, and in either case the built-in database file name is
        /// returned instead.
        /// </summary>
        public static string MainDbFile => WelrodexShared.GetEmbeddedResourceTextContent("dbPointer.txt") is string s && !string.IsNullOrEmpty(s) ? s : "PregnancyAndParenthood.db";

        /// <summary>
        /// Enumerates the different types of course applications available.
        /// </summary>
        public enum ApplicationType
        {
            /// <summary>
            /// Only Reference, LearningCourse and Tabs are matched by explicit cases in the readers
            /// below; the other members are reached through Enum.TryParse. None means the stored
            /// string named no member, and Error means reading the setting threw.
            /// </summary>
            Reference,
            LearningCourse,
            Tabs,
            None,
            Error,
            RefGuide,
            Modular,
            Info,
            Navigation,
            InstallationSite,
            eWELRODEX,
            Course
        }

        /// <summary>
        /// Private so the class is never instantiated; every member is static and reached through
        /// the type name.
        /// </summary>
        private ApplicationSettings()
        {

        }

        /// <summary>
        /// The second argument is passed as the fallback value; the same pattern recurs in every
        /// WithDefault property below.
        /// </summary>
        public static string FeedbackSuccessMessage => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("FeedbackSuccessMessage", "Thank you for your feedback.\nAn agent will review your submission shortly.");

        public static string FeedbackFailureMessage => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("FeedbackFailureMessage", "Your feedback could not be sent at this time.\nPlease try again later.");

        /// <summary>
        /// Value of the <see cref="ApplicationType"/> enum that represents
        /// the type of the application<br/>
        /// MAY BE SLOW TO CALL FOR THE FIRST TIME DURING APPLICATION LOAD;
        /// PLEASE AVOID USING IN 'PARENT' INITIALIZATION METHODS (E.G.
        /// CONTENTPAGE CONSTRUCTORS)
        /// </summary>
        public static ApplicationType AppType
        {
            // Synchronous and blocking: when the first read fails, the getter can hold the calling
            // thread for about five seconds before giving up.
            get
            {
                // Any result other than Error, including None, returns at once, so only an
                // exception inside the read leads to retries.
                ApplicationType value = _getAppType();

                if (value != ApplicationType.Error)
                    return value;

                // Try to get the applicationType value to handle the potential
                // that we just installed a database but hadn't yet initialized
                // the cache
                int safety = 0;
                // At most five retries, each preceded by a one-second wait, so the worst case is
                // five failed reads plus roughly five seconds of blocking.
                while (safety < 5)
                {
                    safety++;

                    // The data instance and the settings cache are both discarded before the next
                    // read, so neither an old connection nor values cached before an install can
                    // answer it.
                    DataAccess.KillInstance();

                    ApplicationSettingLib.ResetCache();

                    Task.Yield();
                    // Wait() blocks the current thread for the whole second; calling this getter
                    // on the UI thread freezes the interface for that time.
                    Task.Delay(1000).Wait();

                    value = _getAppType();

                    if (value != ApplicationType.Error)
                        return value;
                }

                // Final Resort: return the reference tool type to
                // ensure a functioning application
                return ApplicationType.Reference;
            }
        }

        /// <summary>
        /// Same mapping as _getAppType but without retries; a thrown exception becomes Error.
        /// PrepareFirstTimeContent switches on this result, and Error or None match none of its
        /// cases, so no category pages are prepared for them.
        /// </summary>
        public static async Task<ApplicationType> GetAppTypeAsync()
        {
            try
            {
                string appType = await ApplicationSettingLib.GetStringValueForSettingByNameAsync("AppType");

                switch (appType)
                {
                    case "LearningCourse": return ApplicationType.LearningCourse;
                    case "Reference": return ApplicationType.Reference;
                    case "Tabs": return ApplicationType.Tabs;
                    // Enum.TryParse here is case-sensitive: "Modular" gives Modular, "modular"
                    // gives None, and null or an empty string also give None. A numeric string
                    // such as "1" parses too, giving LearningCourse.
                    default: return Enum.TryParse(appType, out ApplicationType other) ? other : ApplicationType.None;
                }
            }
            catch (Exception)
            {
                return ApplicationType.Error;
            }
        }

        /// <summary>
        /// Synchronous twin of GetAppTypeAsync used by AppType; the two switches must be kept
        /// identical, so a new mapping belongs in both.
        /// </summary>
        private static ApplicationType _getAppType()
        {
            try
            {
                string appType = ApplicationSettingLib.GetStringValueForSettingByName("AppType");

                switch (appType)
                {
                    case "LearningCourse": return ApplicationType.LearningCourse;
                    case "Reference": return ApplicationType.Reference;
                    case "Tabs": return ApplicationType.Tabs;
                    default: return Enum.TryParse(appType, out ApplicationType other) ? other : ApplicationType.None;
                }
            }
            catch (Exception)
            {
                return ApplicationType.Error;
            }
        }

        /// <summary>
        /// Only the exact string "Videos" yields Videos; null, empty, other casing or any unknown
        /// value falls to Slides.
        /// </summary>
        public static Data.Models.TutorialType TutType
        {
            get
            {
                string tutorialType = ApplicationSettingLib.GetStringValueForSettingByName("TutType");
                switch (tutorialType)
                {
                    case "Slides": return Data.Models.TutorialType.Slides;
                    case "Videos": return Data.Models.TutorialType.Videos;
                    default: return Data.Models.TutorialType.Slides;
                }
            }
        }

        /// <summary>
        /// The relative path to the default CSS file for the application
        /// </summary>
        public static string MainCssFile => WELRODEX.Data.Lib.ApplicationSettingLib.GetStringValueForSettingByName("MainCssFile");

        /// <summary>
        /// Boolean settings without a fallback argument leave the result for a missing setting to
        /// ApplicationSettingLib.
        /// </summary>
        public static bool CollapsableContent => ApplicationSettingLib.GetBooleanValueForSettingByName("CollapsableContent");

        public static bool SingleCategory => ApplicationSettingLib.GetBooleanValueForSettingByName("SingleCategory");

        public static bool EnableFavorites => ApplicationSettingLib.GetBooleanValueForSettingByName("EnableFavorites");

        public static bool EnableViewedContentTracking => ApplicationSettingLib.GetBooleanValueForSettingByName("EnableViewedContentTracking");

        public static bool ShowContentIcons => ApplicationSettingLib.GetBooleanValueForSettingByName("ShowContentIcons");

        /// <summary>
        /// Uses the ForDefaultSetting reader rather than the plain one, as UseMCM, RESTAppId and
        /// the other MCM settings do; which values each reader consults is decided in
        /// ApplicationSettingLib.
        /// </summary>
        public static bool HasExpansionApk => ApplicationSettingLib.GetBooleanValueForDefaultSettingByName("HasExpansionApk");

        /// <summary>
        /// Short-circuits: for a Reference app the setting is never read and the result is false.
        /// Every other app reads AppType first, which can block during its retries.
        /// </summary>
        public static bool ShowCategoryTitleOnCollapsiblePage => AppType != ApplicationType.Reference && ApplicationSettingLib.GetBooleanValueForSettingByName("ShowCategoryTitleOnCollapsiblePage");

        public static bool FilterContentByRoles => ApplicationSettingLib.GetBooleanValueForSettingByName("FilterContentByRoles");

        public static bool UseRoleSelectionPage => ApplicationSettingLib.GetBooleanValueForSettingByName("UseRoleSelectionPage");

        public static string HelpPageLocation => ApplicationSettingLib.GetStringValueForSettingByName("HelpPageLocation");

        public static string CourseCompletionEmailSubject => ApplicationSettingLib.GetStringValueForSettingByName("CourseCompletionEmailSubject");

        public static string CourseNumber => ApplicationSettingLib.GetStringValueForSettingByName("CourseNumber");

        public static string CourseCompletionRecipientEmail => ApplicationSettingLib.GetStringValueForSettingByName("CourseCompletionRecipientEmail");

        public static string AppVersionIconPath
        {
            get
            {
                // With UseMCM the dynamic style image wins, the default setting is used only when
                // that is null or empty, and the chosen path is converted to a full path.
                // Otherwise the cleaned setting gets a "./" prefix, so a cleaned value of
                // images/v.png becomes ./images/v.png.
                if (UseMCM)
                {
                    string path = DynamicStyles.AppVersionIconImage;
                    if (string.IsNullOrEmpty(path))
                    {
                        path = ApplicationSettingLib.GetStringValueForDefaultSettingByName("AppVersionIconPath");
                    }
                    return WelrodexShared.RelativePathToFullPath(path);
                }
                else
                {
                    return "./" + WelrodexShared.CleanFilePathForIOCombine(ApplicationSettingLib.GetStringValueForDefaultSettingByName("AppVersionIconPath"));
                }

            }
        }

        public static string CourseTitle => WELRODEX.Data.Lib.ApplicationSettingLib.GetStringValueForSettingByName("CourseTitle");

        public static bool OpenInternalPageOnNewWindow => WELRODEX.Data.Lib.ApplicationSettingLib.GetBooleanValueForSettingByName("OpenInternalPageOnNewWindow");

        public static bool EnableToggleUIButton => WELRODEX.Data.Lib.ApplicationSettingLib.GetBooleanValueForSettingByName("EnableToggleUIButton");

        public static bool RolesAsRatings => WELRODEX.Data.Lib.ApplicationSettingLib.GetBooleanValueForSettingByName("RolesAsRatings");

        // Color definitions
        public static string NavigationBarColor => WELRODEX.Data.Lib.ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("NavigationBarColor", "#003366");
        public static string NavigationBarTintColor => WELRODEX.Data.Lib.ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("NavigationBarTintColor", "#fff");
        /// <summary>
        /// The fallback argument is evaluated before the call, so NavigationBarTintColor is read
        /// even when InstallationProgressBarColor is set; with neither set, the tint's own fallback
        /// is returned.
        /// </summary>
        public static string InstallationProgressBarColor => WELRODEX.Data.Lib.ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("InstallationProgressBarColor", NavigationBarTintColor);
        public static string CategoryPanelColor => WELRODEX.Data.Lib.ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("CategoryPanelColor", "#000000");
        public static string FavoritesCategoryIconLocation => WELRODEX.Data.Lib.ApplicationSettingLib.GetStringValueForSettingByName("FavoritesCategoryIconLocation");
        /// <summary>
        /// Passed through RemoveLeadingDot, unlike FavoritesCategoryIconLocation above, which is
        /// returned exactly as stored.
        /// </summary>
        public static string OccupationSearchIconLocation => WelrodexShared.RemoveLeadingDot(WELRODEX.Data.Lib.ApplicationSettingLib.GetStringValueForSettingByName("OccupationSearchIconLocation"));
        public static string HelpPageIconLocation => WelrodexShared.RemoveLeadingDot(WELRODEX.Data.Lib.ApplicationSettingLib.GetStringValueForSettingByName("HelpPageIconLocation"));
        public static bool EnableCourseCompletion => WELRODEX.Data.Lib.ApplicationSettingLib.GetBooleanValueForSettingByName("EnableCourseCompletion");
        public static bool EnableCourseCompletionEmail => WELRODEX.Data.Lib.ApplicationSettingLib.GetBooleanValueForSettingByName("EnableCourseCompletionEmail");
        public static bool EnableNotes => WELRODEX.Data.Lib.ApplicationSettingLib.GetBooleanValueForSettingByName("EnableNotes");
        public static string CourseLogoImageLocation => WELRODEX.Data.Lib.ApplicationSettingLib.GetStringValueForSettingByName("CourseLogoImageLocation");
        public static string CourseSecondaryLogoImageLocation => WELRODEX.Data.Lib.ApplicationSettingLib.GetStringValueForSettingByName("CourseSecondaryLogoImageLocation");
        public static bool UsePercentageForNavigationIndex => WELRODEX.Data.Lib.ApplicationSettingLib.GetBooleanValueForSettingByName("UsePercentageForNavigationIndex");
        public static string TemplateCompletionCertificatePdfFileLocation
            => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("TemplateCompletionCertificatePdfFileLocation", "/DefaultCompletionCertificateTemplate.pdf");
        public static string HelpPageTitle
            => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("HelpPageTitle", "Help");
        public static bool WipeViewedContentOnStart
            => ApplicationSettingLib.GetBooleanValueForSettingByName("WipeViewedContentOnStart");
        /// <summary>
        /// The fallback path is built from AppType before the call, reading it once for
        /// LearningCourse and twice otherwise: LearningCourse gives /tutorials/learningCourse, Tabs
        /// gives /tutorials/tabs, and every other type, None included, gives /tutorials/reference.
        /// </summary>
        public static string TutorialResourcesLocation
            => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("TutorialResourcesLocation", "/tutorials/" + (AppType == ApplicationType.LearningCourse ? "learningCourse" : AppType == ApplicationType.Tabs ? "tabs" : "reference"));
        public static bool HideBeginCourseButton
            => ApplicationSettingLib.GetBooleanValueForSettingByName("HideBeginCourseButton");
        public static string BackButtonText
            => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("BackButtonText", "Back");
        public static bool PhoneStyleHomeButtonForTablets
            => ApplicationSettingLib.GetBooleanValueForSettingByName("PhoneStyleHomeButtonForTablets");
        public static string CopyrightYear
            => ApplicationSettingLib.GetStringValueForDefaultSettingByNameWithDefault("CopyrightYear", "2016");
        public static bool LaunchAllWebLinksExternally
            => ApplicationSettingLib.GetBooleanValueForSettingByName("LaunchAllWebLinksExternally");
        public static string CourseDueDate
            => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("CourseDueDate", "2016-10-21T13:27:25Z");
        public static string RoleLabel
            => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("RoleLabel", "Country");
        public static bool RequireDODCertificates
            => ApplicationSettingLib.GetBooleanValueForSettingByName("RequireDODCertificates");
        public static string DefaultNavigationPreventionMessage
            => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("DefaultNavigationPreventionMessage", "You may only view slides that you have already viewed");
        public static bool EnableFullScreenUIFadeOut
            => ApplicationSettingLib.GetBooleanValueForSettingByName("EnableFullScreenUIFadeOut");
        /// <summary>
        /// Returned as a string rather than a number, so callers must parse it; a non-numeric
        /// setting is not caught here.
        /// </summary>
        public static string FullScreenUIFadeOutTimeout
            => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("FullScreenUIFadeOutTimeout", "3000");
        public static string PIIDisclosureWarningTitle
            => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("PIIDisclosureWarningTitle", "Warning: do not transmit PII");
        public static string PIIDisclosureWarningMessage
            => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("PIIDisclosureWarningMessage", "The Dept. of the Navy defines PII as:\nPersonal information about an individual that identifies, links, relates, or is unique to, or describes him or her, such as a social security number; age; marital status; race; salary; home phone numbers; other demographic, biometric, personnel, medical, and financial information, or similar information.");
        /// <summary>
        /// The package id fallback is resolved through DependencyService on every access, even when
        /// the setting exists. LocalAppInstaller combines this value with MCMEnvironmentId to build
        /// its install path.
        /// </summary>
        public static string RESTAppId => ApplicationSettingLib.GetStringValueForDefaultSettingByNameWithDefault("RESTAppId", DependencyService.Get<INativeOperations>().AppPackageId);
        public static string InitializationContactSupportEmail => ApplicationSettingLib.GetStringValueForDefaultSettingByNameWithDefault("InitializationContactSupportEmail", "support@helpdesk.example");
        /// <summary>
        /// The environment variable is consulted on every access and takes precedence over the
        /// literal fallback; both matter only when the setting itself supplies no value.
        /// </summary>
        public static string RESTUrl => ApplicationSettingLib.GetStringValueForDefaultSettingByNameWithDefault("RESTUrl", Environment.GetEnvironmentVariable("WELRODEX_REST_URL") ?? "http://api-server.example");

        public static bool EnablePrivacyPolicy
            => ApplicationSettingLib.GetBooleanValueForSettingByName("EnablePrivacyPolicy");
        public static string PrivacyPolicyLocation
            => ApplicationSettingLib.GetStringValueForSettingByName("PrivacyPolicyLocation");

        /// <summary>
        /// Decides LocalAppInstaller's install location during InitializeAsync and which branch
        /// AppVersionIconPath takes.
        /// </summary>
        public static bool UseMCM => ApplicationSettingLib.GetBooleanValueForDefaultSettingByName("UseMCM");
        public static string MCMEnvironmentId => ApplicationSettingLib.GetStringValueForDefaultSettingByNameWithDefault("MCMEnvironmentId", "dev");
        public static string MCMConfigurationLabel => ApplicationSettingLib.GetStringValueForDefaultSettingByNameWithDefault("MCMConfigurationLabel", "Course");
        public static string MCMConfigurationLabelPlural => ApplicationSettingLib.GetStringValueForDefaultSettingByNameWithDefault("MCMConfigurationLabelPlural", "Courses");
        public static string EMCMSHomeConfigurationNavigationLabel => ApplicationSettingLib.GetStringValueForDefaultSettingByNameWithDefault("EMCMSHomeConfigurationNavigationLabel", "Home");
        public static string MCMConfigurationSelectionIcon
        {
            get
            {
                string iconPath;
                // ConfigurationSelectionIcon alone qualifies only after DynamicStyles has
                // initialized, while a non-empty MCMConfigurationSelectionIcon qualifies by
                // itself. Once inside, ConfigurationSelectionIcon is still preferred whenever it
                // is non-empty: not initialized, with values a and b, still picks a.
                if ((DynamicStyles.HasInitialized && !string.IsNullOrEmpty(DynamicStyles.ConfigurationSelectionIcon)) || !string.IsNullOrEmpty(DynamicStyles.MCMConfigurationSelectionIcon))
                {
                    iconPath = !string.IsNullOrEmpty(DynamicStyles.ConfigurationSelectionIcon) ? DynamicStyles.ConfigurationSelectionIcon : DynamicStyles.MCMConfigurationSelectionIcon;
                }
                else
                {
                    // Read through the default-setting reader and not passed through
                    // RemoveLeadingDot, unlike the OccupationSearchIconLocation property above,
                    // which reads the same name.
                    iconPath = ApplicationSettingLib.GetStringValueForDefaultSettingByNameWithDefault("OccupationSearchIconLocation", "/images/icons/course_selection.png");
                }
                return WelrodexShared.RelativePathToFullPath(iconPath);
            }
        }

        /// <summary>
        /// Integer setting with 100 used as its fallback; parsing of the stored value happens
        /// inside ApplicationSettingLib.
        /// </summary>
        public static int WebviewSwipeThreshold => ApplicationSettingLib.GetIntValueForSettingByNameWithDefault("WebviewSwipeThreshold", 100);

        /// <summary>
        /// When true, PrepareFirstTimeContent skips thumbnail creation and all category page
        /// preparation.
        /// </summary>
        public static bool UseXamarinFormsInterface => ApplicationSettingLib.GetBooleanValueForDefaultSettingByName("UseXamarinFormsInterface");

        public static bool UseConfigurationSelectionPage => ApplicationSettingLib.GetBooleanValueForSettingByName("UseConfigurationSelectionPage");

        public static bool EnableTutorials => ApplicationSettingLib.GetBooleanValueForSettingByName("EnableTutorials");

        public static bool HideNavBarBackButtonText => ApplicationSettingLib.GetBooleanValueForSettingByName("HideNavBarBackButtonText");

        public static bool HideMainSearchBar => ApplicationSettingLib.GetBooleanValueForSettingByName("HideMainSearchBar");

        public static bool ShowBackButtonExitWarning => ApplicationSettingLib.GetBooleanValueForSettingByName("ShowBackButtonExitWarning");

        public static bool StartMasterDetailInterfaceOpen => ApplicationSettingLib.GetBooleanValueForSettingByName("StartMasterDetailInterfaceOpen");

        public static MasterBehavior MasterDetailBehavior
        {
            get
            {
                // The fallback "default" already lands in the switch's default case; the emptiness
                // check covers a setting that exists but holds an empty value.
                string masterDetailBehavior = ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("MasterDetailBehavior", "default");

                if (string.IsNullOrEmpty(masterDetailBehavior))
                {
                    return MasterBehavior.Default;
                }
                else
                {
                    // Case and surrounding spaces are ignored, so " SplitOnLandscape " maps to
                    // SplitOnLandscape, while an unknown value such as "splitlandscape" gives
                    // Default.
                    switch (masterDetailBehavior.ToLower().Trim())
                    {
                        case "popover": return MasterBehavior.Popover;
                        case "split": return MasterBehavior.Split;
                        case "splitonlandscape": return MasterBehavior.SplitOnLandscape;
                        case "splitonportrait": return MasterBehavior.SplitOnPortrait;
                        default: return MasterBehavior.Default;
                    }
                }
                
            }
        }

        public static bool HideConfigurationTitleLabel => ApplicationSettingLib.GetBooleanValueForSettingByName("HideConfigurationTitleLabel");

        public static string StylesJsonLocation => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("StylesJsonLocation", "Styles.json");

        public static string FilekeyGroupIndexJsonLocation => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("FilekeyGroupIndexJsonLocation", "FilekeyGroupIndex.json");

        /// <summary>
        /// Passes true as the third argument, as the two certificate settings below do; what that
        /// flag changes is decided by ApplicationSettingLib.
        /// </summary>
        public static string MCMConfigurationUpdateMessage => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("MCMConfigurationUpdateMessage", string.Empty, true);

        public static bool UseLegacyReferenceMasterMenu => ApplicationSettingLib.GetBooleanValueForSettingByName("UseLegacyReferenceMasterMenu");

        /// <summary>
        /// A fallback of 0 applies when the setting supplies no value; its meaning is left to the
        /// code that consumes it.
        /// </summary>
        public static int HoursToLockCourseModules => ApplicationSettingLib.GetIntValueForSettingByNameWithDefault("HoursToLockCourseModules", 0);
        public static string SearchBarPlaceholderText => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("SearchBarPlaceholderText", "Search");

        public static string OnlineFeedbackPortalUrl => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("OnlineFeedbackPortalUrl", string.Empty);

        public static bool EMCMSPageDownloadAllButtonVisible => ApplicationSettingLib.GetBooleanValueForSettingByName("EMCMSPageDownloadAllButtonVisible");

        public static bool EnableOverallQuestionnaireScoreReview => ApplicationSettingLib.GetBooleanValueForSettingByName("EnableOverallQuestionnaireScoreReview");

        public static bool EnableRestartCourse => ApplicationSettingLib.GetBooleanValueForSettingByName("EnableRestartCourse");

        public static string EmbeddedDefaultConfigurationETag => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("EmbeddedDefaultConfigurationETag", string.Empty);

        /// <summary>
        /// The only boolean here passing a second argument, true, to the reader, unlike the plain
        /// boolean settings above.
        /// </summary>
        public static bool RetainViewedProgressOnConfigurationUpdate => ApplicationSettingLib.GetBooleanValueForSettingByName("RetainViewedProgressOnConfigurationUpdate", true);

        /// <summary>
        /// A .NET custom format string; the fallback renders month and day with leading zeros and a
        /// four-digit year, separated by slashes.
        /// </summary>
        public static string CompletionCertificateCompletionDateFormat => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("CompletionCertificateCompletionDateFormat", "MM/dd/yyyy", true);

        public static string CompletionCertificateTroubleshootPageLocation => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("CompletionCertificateTroubleshootPageLocation", "RequiredAssets.certificateTroubleshoot.pdf", true);

        /// <summary>
        /// Groups the settings for sending feedback; field ids are returned as strings with numeric
        /// fallbacks and are not parsed or checked here.
        /// </summary>
        public static class FeedbackConfigurationSettings
        {
            /// <summary>
            /// Plain readers without fallbacks, so AppTag, APIKey and ApplicationFieldValue carry
            /// whatever ApplicationSettingLib returns for a missing setting.
            /// </summary>
            public static string AppTag => ApplicationSettingLib.GetStringValueForSettingByName("AppTag");
            public static string APIKey => ApplicationSettingLib.GetStringValueForSettingByName("APIKey");
            public static string ApplicationFieldID => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("ApplicationFieldID", "22936590");
            public static string ApplicationFieldValue => ApplicationSettingLib.GetStringValueForSettingByName("ApplicationFieldValue");
            public static string DeviceTypeFieldID => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("DeviceTypeFieldID", "24139303");
            public static string ApplicationVersionFieldID => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("ApplicationVersionFieldID", "25191406");
            public static string ZendeskUrl => ApplicationSettingLib.GetStringValueForSettingByNameWithDefault("ZendeskUrl", "https://helpdesk.example");
        }
    }
}
