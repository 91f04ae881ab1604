/*
 * Action names as string constants, each value identical to its member name. They cover content
 * and category loading, favourites, questionnaires, courses, reminders, role and configuration
 * selection, cached documents, forms and native calls. Because these are const, their values are
 * copied into any compiled caller, so changing a value only reaches assemblies rebuilt against it.
 * Since value equals name, nameof on a member yields the same string.
 */
namespace WELRODEX.Constants
{
    /// <summary>
    /// Members are grouped by name, not by value. Several values contain others, which matters to
    /// any comparison looser than exact equality.
    /// </summary>
    public static class Actions
    {
        public const string FetchCategoryContent = "FetchCategoryContent";

        public const string CacheAndDisplayContentDoc = "CacheAndDisplayContentDoc";

        public const string ShowFavorites = "ShowFavorites";

        public const string RemoveContentFromFavorites = "RemoveContentFromFavorites";

        public const string SaveContentToFavorites = "SaveContentToFavorites";

        /// <summary>
        /// LoadQuestionnaire is a prefix of LoadQuestionnaireResultPage, so a StartsWith test for
        /// the first also matches the second; exact equality separates them.
        /// </summary>
        public const string LoadQuestionnaire = "LoadQuestionnaire";

        public const string BeginQuestionnaire = "BeginQuestionnaire";

        /// <summary>
        /// LoadQuestionPage shares only the text LoadQuestion with the questionnaire actions and is
        /// not a prefix of either.
        /// </summary>
        public const string LoadQuestionPage = "LoadQuestionPage";

        public const string LoadQuestionnaireResultPage = "LoadQuestionnaireResultPage";

        public const string MarkAllContentAsViewed = "MarkAllContentAsViewed";

        /// <summary>
        /// SetLastActiveContentAsViewed is a prefix of the three members that follow, so only an
        /// exact comparison picks it out. The longer three differ from each other after the shared
        /// stem.
        /// </summary>
        public const string SetLastActiveContentAsViewed = "SetLastActiveContentAsViewed";

        public const string SetLastActiveContentAsViewedAndRecordAssesmentScore = "SetLastActiveContentAsViewedAndRecordAssesmentScore";

        public const string SetLastActiveContentAsViewedAndGetNextContent = "SetLastActiveContentAsViewedAndGetNextContent";

        /// <summary>
        /// This value ends with LoadHelpPage, so a Contains test for LoadHelpPage matches both this
        /// action and the plain LoadHelpPage constant.
        /// </summary>
        public const string SetLastActiveContentAsViewedAndLoadHelpPage = "SetLastActiveContentAsViewedAndLoadHelpPage";

        public const string LoadDocument = "LoadDocument";

        public const string LoadSearchPage = "LoadSearchPage";

        public const string LoadLearningCourseInfoPage = "LoadLearningCourseInfoPage";

        public const string LoadMainCategoryPage = "LoadMainCategoryPage";

        public const string LoadLearningCourseCompletionPage = "LoadLearningCourseCompletionPage";

        /// <summary>
        /// LoadAddReminderPage and LoadReminderPage differ only by the inner Add, and neither
        /// contains the other.
        /// </summary>
        public const string LoadAddReminderPage = "LoadAddReminderPage";

        public const string LoadUrl = "LoadUrl";

        /// <summary>
        /// AddReminder, EditReminder and DeleteReminder all end in Reminder. DeleteReminder is also
        /// a prefix of DeleteReminderList further down.
        /// </summary>
        public const string AddReminder = "AddReminder";

        public const string EditReminder = "EditReminder";

        public const string DeleteReminder = "DeleteReminder";

        public const string CloseTutorials = "CloseTutorials";

        public const string AddFeedback = "AddFeedback";

        public const string RefreshContentLinkProperties = "RefreshContentLinkProperties";

        /// <summary>
        /// ResendCourseCompletion contains endCourseCompletion but not SendCourseCompletion,
        /// because of the lower-case s. A case-insensitive Contains would match both.
        /// </summary>
        public const string SendCourseCompletion = "SendCourseCompletion";

        public const string ClearAllViewedContent = "ClearAllViewedContent";

        public const string RecordDeviceType = "RecordDeviceType";

        /// <summary>
        /// SaveRoleSelection is a prefix of SaveRoleSelectionAndAccept, so exact equality is needed
        /// to tell them apart.
        /// </summary>
        public const string SaveRoleSelection = "SaveRoleSelection";

        public const string SaveRoleSelectionAndAccept = "SaveRoleSelectionAndAccept";

        public const string CloseRoleSelection = "CloseRoleSelection";

        public const string LoadRoleSelectionView = "LoadRoleSelectionView";

        public const string ClearAllCachedDocuments = "ClearAllCachedDocuments";

        public const string ViewDocumentAtLocation = "ViewDocumentAtLocation";

        public const string DeleteDocumentAtLocation = "DeleteDocumentAtLocation";

        public const string LoadSecondaryInterface = "LoadSecondaryInterface";

        public const string PopCurrentInterface = "PopCurrentInterface";

        public const string SetActiveContentId = "SetActiveContentId";

        /// <summary>
        /// LoadFirstContentOfFirstCategory and LoadFirstCategoryTopContent use much the same words
        /// in a different order and are different strings.
        /// </summary>
        public const string LoadFirstContentOfFirstCategory = "LoadFirstContentOfFirstCategory";

        public const string RequestZendeskFeedbackCategories = "RequestZendeskFeedbackCategories";

        public const string LoadImage = "LoadImage";

        public const string LoadVideo = "LoadVideo";

        public const string LoadFirstCategoryTopContent = "LoadFirstCategoryTopContent";

        public const string LoadSingleLinkPage = "LoadSingleLinkPage";

        public const string ResendCourseCompletion = "ResendCourseCompletion";

        public const string LoadPendingCategory = "LoadPendingCategory";

        public const string LoadEmptyNotesPage = "LoadEmptyNotesPage";

        /// <summary>
        /// PrintCourseCompletionCertificate and RePrintCompletionCertificate are not prefixes of
        /// each other; the second lacks Course.
        /// </summary>
        public const string PrintCourseCompletionCertificate = "PrintCourseCompletionCertificate";

        public  const string RePrintCompletionCertificate = "RePrintCompletionCertificate";

        public const string LoadPnPReminderList = "LoadPnPReminderList";

        public const string CreateAndShowReminderList = "CreateAndShowReminderList";

        public const string DeleteReminderList = "DeleteReminderList";

        public const string DoNativeBackButton = "DoNativeBackButton";

        public const string OpenGlossaryTerm = "OpenGlossaryTerm";

        public const string LoadGlossary = "LoadGlossary";

        public const string CreateCourseDueDateReminder = "CreateCourseDueDateReminder";

        public const string SetPreTestPassed = "SetPreTestPassed";

        public const string RecordLastAudioPlayerTimestamp = "RecordLastAudioPlayerTimestamp";

        public const string GetLastAudioPlayerTimestamp = "GetLastAudioPlayerTimestamp";

        public const string AlertNavigationPreventionForItem = "AlertNavigationPreventionForItem";

        public const string RaiseNativeAlert = "RaiseNativeAlert";

        public const string LoadConfigurationSelectionView = "LoadConfigurationSelectionView";

        public const string LoadSettingsPage = "LoadSettingsPage";

        public const string LoadEmergencyPage = "LoadEmergencyPage";

        public const string DismissPopUp = "DismissPopUp";

        public const string LogVideoPlayTime = "LogVideoPlayTime";

        public const string ExecuteSqlForResult = "ExecuteSqlForResult";

        public const string GetCompletedQuestionnaires = "GetCompletedQuestionnaires";

        public const string GetQuestionnaireStateJsonWithCallback = "GetQuestionnaireStateJsonWithCallback";

        public const string CreateCommandCoinLog = "CreateCommandCoinLog";

        public const string OpenCommandCoinLog = "OpenCommandCoinLog";

        public const string ValidationResults = "ValidationResults";

        public const string SaveFormValues = "SaveFormValues";

        public const string LoadFormValues = "LoadFormValues";

        public const string ReturnFormIsDirtyResult = "ReturnFormIsDirtyResult";

        public const string OpenPhotoSelector = "OpenPhotoSelector";

        public const string LoadHelpPage = "LoadHelpPage";

        public const string LoadInstructionsPage = "LoadInstructionsPage";

        public const string LoadFeedbackPage = "LoadFeedbackPage";

        /// <summary>
        /// LoadFavorites and ShowFavorites are separate values, as are LoadFeedbackPage and
        /// AddFeedback. Matching on the word Favorites alone would also catch
        /// SaveContentToFavorites and RemoveContentFromFavorites.
        /// </summary>
        public const string LoadFavorites = "LoadFavorites";

        public const string LoadReminderPage = "LoadReminderPage";

        public const string LoadTutorialPage = "LoadTutorialPage";

        public const string LoadDisclaimerPage = "LoadDisclaimerPage";

        public const string LoadPrivacyPolicyPage = "LoadPrivacyPolicyPage";

        public const string LoadAboutPage = "LoadAboutPage";

        public const string LoadEMCMSPage = "LoadEMCMSPage";

        public const string DoAppRatingPrompt = "DoAppRatingPrompt";

        public const string LoadDefaultConfiguration = "LoadDefaultConfiguration";

        public const string ManageCachedDocuments = "ManageCachedDocuments";

        public const string LoadOverallExamScorePage = "LoadOverallExamScorePage";
    }
}
