using System.Collections.Generic;
using System.Threading.Tasks;
using Welrodex.Models.ContentDatabase;
using static Welrodex.Models.ContentDatabase.ApplicationSetting;

namespace Welrodex.Interfaces.ContentDatabase
{
    /// <summary>
    /// App Settings Interface
    /// </summary>
    public interface IAppSettingsService
    {
        /// <summary>
        /// EMCMS Page Download All Button Visible. This is indicating if mobile user can download/update all contents for the current page on a page.
        /// </summary>
        public bool EmcmsPageDownloadAllButtonVisible { get; }

        /// <summary>
        /// Boolean indicating if user can add/remove bookmarks(favorites).
        /// </summary>
        bool EnableFavorites { get; }

        /// <summary>
        /// Html location for Help page
        /// </summary>
        string HelpPageLocation { get; }

        /// <summary>
        /// Title to display for Help page
        /// </summary>
        string HelpPageTitle { get; }

        /// <summary>
        /// Message to display for PII disclosure warning.
        /// </summary>
        string PiiDisclosureWarningMessage { get; }

        /// <summary>
        /// Title to display for PII disclosure warning.
        /// </summary>
        string PiiDisclosureWarningTitle { get; }

        /// <summary>
        /// Html location for Privacy Policy
        /// </summary>
        string PrivacyPolicyLocation { get; }

        /// <summary>
        /// Boolean indicating if tutorials are enabled
        /// </summary>
        bool EnableTutorials { get; }
        
        /// <summary>
        /// hex value for the navigation bar tint we want for the course
        /// if not set it will use the WELRODEX colors (currently a blue)
        /// must inlude the leading '#' (e.g. #DC143C)
        /// </summary>
        string NavigationBarTintColor { get; }

        /// <summary>
        /// Relative location path from dataPath for tutorial video source
        /// </summary>
        string TutorialResourcesLocation { get; }

        /// <summary>
        /// Application Type ENUM defining what iOS platform branch we are running.
        /// </summary>
        ApplicationType AppType { get; }

        /// <summary>
        /// Relative location path from dataPath to the Custom Completion Certificate Letter template
        /// </summary>
        string TemplateCompletionCertificatePdfFileLocation { get; }

        /// <summary>
        /// Boolean indicating if users will receive the course letter of completion for the mobile course. 
        /// </summary>
        bool EnableCourseCompletion { get; }

        /// <summary>
        /// Flag for if the course completion email is enabled
        /// </summary>
        bool EnableCourseCompletionEmail { get; }

        /// <summary>
        /// Boolean indicating if a user will be allowed to restart the entire course from the main screen.
        /// </summary>
        bool EnableRestartCourse { get; }

        /// <summary>
        /// Flag to enable category swipe action gesture in browse content. Lets user mark all
        /// contents in a category as viewed or download all content based on application functionality setting
        /// regardless if user taps on the folder or accesses the content under that category. 
        /// Currently turned off in the base application.
        /// </summary>
        bool EnableCategoryGesture { get; }

        /// <summary>
        /// Flag to enable the Back Button / Exit Warning - provides users with a warning if the user selects
        /// Back or Exit during a Knowledge Check
        /// </summary>
        bool ShowBackButtonExitWarning { get; }

        bool RetainViewedProgressOnConfigurationUpdate { get; }

        string CourseNumber { get; }

        string CourseTitle { get; }

        bool ScoreIsOverall { get; }

        string CourseCompletionEmailSubject { get; }

        string CourseCompletionRecipientEmail { get; }

        bool GetBooleanValueForSettingByName(string settingName, bool cascade = false, bool defaultValue = false);

        string GetStringValueForSettingByNameWithDefault(string settingName, string defaultValue, bool cascade = false);

        bool SequentiallyLockCourseModules { get; }

        bool EnableViewedContentTracking { get; }

        int HoursToLockCourseModules { get; }

        /// <summary>
        /// Called when interface setting is collapsed after expanding,
        /// </summary>
        void ResetCache();

        bool FilterContentByRoles { get; }

        bool SkipRoleFilteringForContent { get; }

        bool QuestionnaireHideAttemptSaveAlert { get; }
        string DefaultNavigationPreventionMessage { get; }

        bool QuestionnaireShowAllQuestions { get; }

        Task<List<ApplicationSetting>> GetBooleanSettings();

        Task UpdateBooleanSetting(string targetSettingName, bool value);
    }
}
