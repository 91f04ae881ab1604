/*
 * Names and name stems for the files that cache generated HTML pages and save user state, kept as
 * constants in the nested Files class. Names beginning tempcache. mark generated pages; the rest
 * name saved state and single fixed files.
 */
namespace WELRODEX.WebViews
{
    public static class HtmlResourcesConstants
    {
        /// <summary>
        /// Nested static class, so callers write HtmlResourcesConstants.Files.X.
        /// </summary>
        public static class Files
        {
            /// <summary>
            /// Every tempcache member below starts with this string, including
            /// MainContentPageFileName and EmergencyPageFileName. So StartsWith(TempCachePrefix)
            /// selects all of them and none of the save files such as favoriteSave_ or userRole.
            /// </summary>
            public const string TempCachePrefix = "tempcache.";

            public const string SearchPageHtmlFilePrefix = "tempcache.searchPage_";

            public const string FavoritesPageHtmlFilePrefix = "tempcache.favoritePage_";

            /// <summary>
            /// Save stems carry no tempcache. prefix, which keeps them out of any match on
            /// TempCachePrefix.
            /// </summary>
            public const string FavoritesSaveFilePrefix = "favoriteSave_";

            public const string ViewedContentSaveFilePrefix = "viewedContentSave_";

            public const string QuestionnaireScoresSaveFilePrefix = "questionnaireScoresSave_";

            public const string CategoryHtmlFilePrefix = "tempcache.contentShell_";

            public const string QuestionHtmlFilePrefix = "tempcache.questionPage_";

            public const string ContentHtmlFilePrefix = "tempcache.content_";

            public const string QuestionnaireHtmlFilePrefix = "tempcache.questionnaire_";

            public const string GlossaryHtmlFilePrefix = "tempcache.glossary_";

            public const string AboutHtmlFilePrefix = "tempcache.about_";

            public const string LearningCourseInfoHtmlFilePrefix = "tempcache.info_";

            /// <summary>
            /// The trailing underscore keeps stems apart: tempcache.feedback_ is not a prefix of
            /// tempcache.feedbackResults_. The same holds for questionnaire_ versus
            /// questionnaireResults_, and for learningCourseCompletion_ versus
            /// learningCourseCompletionResults_.
            /// </summary>
            public const string FeedbackHtmlFilePrefix = "tempcache.feedback_";

            public const string FeedbackResultsHtmlFilePrefix = "tempcache.feedbackResults_";

            public const string SettingsHtmlFilePrefix = "tempcache.settings_";

            public const string RemindersHtmlFilePrefix = "tempcache.reminders_";

            public const string RemindersSaveFilePrefix = "remindersSave_";

            public const string AddReminderHtmlFilePrefix = "tempcache.addReminder_";

            public const string LearningCourseCompletionHtmlFilePrefix = "tempcache.learningCourseCompletion_";

            public const string LearningCourseCompletionResultsHtmlFilePrefix = "tempcache.learningCourseCompletionResults_";

            public const string QuestionnaireResultsHtmlFilePrefix = "tempcache.questionnaireResults_";

            /// <summary>
            /// A complete file name rather than a stem, so every use refers to the same single file
            /// name.
            /// </summary>
            public const string WorkingPdfFileName = "eDIVOWorkingPdf.pdf";

            public const string MainContentPageFileName = "tempcache.MainContentPage.htm";

            public const string EmergencyPageFileName = "tempcache.EmergencyPage.htm";

            /// <summary>
            /// RoleSaveFileName and CompletionCertificateFileName have no extension, unlike
            /// CourseCompletionIdFileName with .txt.
            /// </summary>
            public const string RoleSaveFileName = "userRole";

            public const string CourseCompletionIdFileName = "courseCompletionId.txt";

            public const string ManageCacheHtmlFilePrefix = "tempcache.manageCachePage_";

            public const string SingleCategoryPagePrefix = "tempcache.catPage_";

            public const string SingleLinkPagePrefix = "tempcache.linkPage_";

            public const string HelpPagePrefix = "tempcache.helpPage_";

            public const string CompletionCertificatePointerSettingName = "CompletionCertificatePath";

            public const string CompletionCertificateFileName = "CompletionCertificate";

            public const string PNPReminderListFilePrefix = "tempcache.PNPReminderList_";

            public const string NotesPageFilePrefix = "tempcache.notes_";
        }
    }
}
