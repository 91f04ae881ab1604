/*
 * Process-wide appearance settings live here as static members with built-in defaults: colors,
 * font settings and relative image paths, grouped by screen, table or cell. Every property and
 * field is public and settable, so one assignment changes the value for all later readers. Nothing
 * in the class raises a change event, so a value that was read earlier keeps its old copy. Some
 * groups are auto-properties and others are plain fields; Type.GetProperty finds only the former,
 * and Type.GetField only the latter. Tutorial.ToolbarItemIconPath reads TutorialsNavMenuButtonIcon
 * and passes it to WelrodexShared.RelativePathToFullPath with true as its second argument.
 */
namespace WELRODEX.Dynamic
{
    public static partial class DynamicStyles
    {
        /// <summary>
        /// Colors are Xamarin.Forms Color values set once when the type is initialized. Like every
        /// member here, they can be reassigned at run time, and the change is seen by every later
        /// read.
        /// </summary>
        public static Xamarin.Forms.Color EntryPlaceholderColor { get; set; } = Xamarin.Forms.Color.LightGray;
        public static Xamarin.Forms.Color ProgressBarColor { get; set; } = Xamarin.Forms.Color.Navy;
        /// <summary>
        /// Icon members hold relative paths written with forward slashes.
        /// Tutorial.ToolbarItemIconPath shows one being turned into a full path through
        /// WelrodexShared.RelativePathToFullPath.
        /// </summary>
        public static string LinkIconImage { get; set; } = string.Empty;
        /// <summary>
        /// The expanded and collapsed defaults name different SVG files, so a link's two states
        /// look different unless both are reassigned to one path.
        /// </summary>
        public static string LinkExpandedIconImage { get; set; } = "images/icons/carat-u-white.svg";
        public static string LinkCollapsedIconImage { get; set; } = "images/icons/carat-d-white.svg";
        /// <summary>
        /// The @ prefix changes nothing in these three paths because they contain no backslashes.
        /// Each viewed state has its own SVG file.
        /// </summary>
        public static string LinkViewedCompleteIconImage { get; set; } = @"images/icons/eye-green.svg";
        public static string LinkViewedIncompleteIconImage { get; set; } = @"images/icons/eye-yellow.svg";
        public static string LinkNotViewedIconImage { get; set; } = @"images/icons/eye-white.svg";
        /// <summary>
        /// Each content type has an icon member here and a same-named ReferenceMaster counterpart
        /// further down. They are separate members, so assigning one leaves the other as it was.
        /// </summary>
        public static string CategoryNavigationIconImage { get; set; } = string.Empty;
        public static string InternalPageIconImage { get; set; } = string.Empty;
        public static string ExternalPageIconImage { get; set; } = string.Empty;
        public static string DocumentIconImage { get; set; } = string.Empty;
        public static string InterfaceIconImage { get; set; } = string.Empty;
        public static string VideoIconImage { get; set; } = string.Empty;
        public static string QuestionnaireIconImage { get; set; } = string.Empty;
        public static string GlossaryIconImage { get; set; } = string.Empty;
        public static string RSSFeedIconImage { get; set; } = string.Empty;
        public static string MapIconImage { get; set; } = string.Empty;
        public static string MapLocationIconImage { get; set; } = string.Empty;
        public static string CommandIconImage { get; set; } = string.Empty;
        public static string EmailIconImage { get; set; } = string.Empty;
        public static string FormIconImage { get; set; } = string.Empty;
        public static string PhoneIconImage { get; set; } = string.Empty;
        public static string RoleIconImage { get; set; } = string.Empty;
        public static string LinkFavoriteActiveIconImage { get; set; } = string.Empty;
        public static string LinkFavoriteInactiveIconImage { get; set; } = string.Empty;
        /// <summary>
        /// LinkLockedIconImage defaults to a PNG while the eye icons above default to SVG, so the
        /// defaults in this class mix both file types.
        /// </summary>
        public static string LinkLockedIconImage { get; set; } = "images/icons/lock-black.png";
        public static string VersionUpdateAvailableIconImage { get; set; } = string.Empty;
        public static string UtilitiesIconImage { get; set; } = string.Empty;
        public static string ReferenceHeaderImage { get; set; } = string.Empty;
        public static string MainNavigationPageIconImage { get; set; } = string.Empty;
        public static string MCMConfigurationSelectionIcon { get; set; } = string.Empty;
        public static string ConfigurationHomeNavigationIcon { get; set; } = string.Empty;
        public static string ConfigurationSelectionIcon { get; set; } = string.Empty;
        public static string AppVersionIconImage { get; set; } = string.Empty;
        public static string VersionNavigationIconImage { get; set; } = string.Empty;
        public static string DisclaimerIconImage { get; set; } = string.Empty;
        public static string RateAppIconImage { get; set; } = string.Empty;

        /// <summary>
        /// The configuration action images are members of their own, apart from
        /// ConfigurationSelectionIcon and ConfigurationHomeNavigationIcon above, so each button
        /// image is set on its own.
        /// </summary>
        public static string ConfigurationUpdateImage { get; set; } = string.Empty;
        public static string ConfigurationDownloadImage { get; set; } = string.Empty;
        public static string ConfigurationDeleteImage { get; set; } = string.Empty;
        public static string ConfigurationCancelImage { get; set; } = string.Empty;
        public static string ConfigurationDownloadAllImage { get; set; } = string.Empty;


        //REMINDER CALENDAR
        public static string ReminderCalendarPrimaryColor = string.Empty;
        /// <summary>
        /// These calendar colors, like ReminderCalendarPrimaryColor above, are strings and not
        /// Color values like most colors here. They are also plain fields rather than properties,
        /// so Type.GetField finds them and Type.GetProperty does not.
        /// </summary>
        public static string ReminderCalendarSecondaryColor = string.Empty;
        public static string ReminderCalendarTertiaryColor = string.Empty;
        public static string ReminderCalendarTransparencyColor = string.Empty;
        public static string ReminderCalendarCalendarLabelsColor = string.Empty;
        public static string ReminderCalendarCalendarLabelsSelectedColor = string.Empty;
        public static string ReminderCalendarListviewDateColor = string.Empty;
        public static string ReminderCalendarListviewTimeColor = string.Empty;
        /// <summary>
        /// ReminderCalendarFont is a string field like the calendar colors, and nothing in this
        /// class checks or converts its value.
        /// </summary>
        public static string ReminderCalendarFont = string.Empty;

        /// <summary>
        /// ReminderCalendarAddIconImage shares plus.png with QuestionChoiceCheckedIconImage,
        /// FormAddDraftIconImage and CommandCoinAddMenuItemIconImage. Each is its own member, so
        /// pointing one elsewhere leaves the others on plus.png.
        /// </summary>
        public static string ReminderCalendarAddIconImage = "images/icons/plus.png";
        public static string ReminderCalendarEditIconImage = string.Empty;
        public static string ReminderCalendarDeleteIconImage = string.Empty;
        public static string ReminderCalendarLeftNavigationIconImage = string.Empty;
        /// <summary>
        /// The calendar's left and right navigation icons are separate from the learning course and
        /// questionnaire carat icons, so changing those does not change these.
        /// </summary>
        public static string ReminderCalendarRightNavigationIconImage = string.Empty;

        //MAPS
        public static string MapSearchMenuIconImage = string.Empty;
        /// <summary>
        /// The map menu and location icons are fields with no getter or setter. Assigning to them
        /// works the same way as assigning to the properties.
        /// </summary>
        public static string MapListMenuIconImage = string.Empty;
        public static string MapMapMenuIconImage = string.Empty;
        public static string MapFilterMenuIconImage = string.Empty;
        public static string MapLocationDetailsAddressIconImage = string.Empty;
        public static string MapLocationDetailsPhoneIconImage = string.Empty;
        public static string MapLocationDetailsSubmapImage = string.Empty;
        public static string MapLocationDetailsUrlIconImage = string.Empty;
        public static string MapLocationInfoIconImage = string.Empty;
        public static string MapLocationInfoWindowIconImage = string.Empty;
        /// <summary>
        /// The two colors of a map list group header are separate fields, Navy for the background
        /// and White for the text by default.
        /// </summary>
        public static Xamarin.Forms.Color MapLocationListGroupHeaderContainerBackColor = Xamarin.Forms.Color.Navy;
        public static Xamarin.Forms.Color MapLocationListGroupHeaderContainerTextColor = Xamarin.Forms.Color.White;

        //LEARNING COURSE
        public static string LeaningCourseTabbedPageExitIcon { get; set; } = "images/icons/delete-red.png";
        /// <summary>
        /// LeaningCourseTabbedPageInfoIcon starts on the same help-white30.png as the tutorials and
        /// notes menu buttons below.
        /// </summary>
        public static string LeaningCourseTabbedPageInfoIcon { get; set; } = "images/icons/help-white30.png";
        public static string LeaningCourseTabbedPageCourseIcon { get; set; } = "images/icons/course.png";
        public static string LeaningCourseTabbedPageCompletionIcon { get; set; } = "images/icons/email30.png";
        /// <summary>
        /// The configuration tab starts on the same course.png as
        /// LeaningCourseTabbedPageCourseIcon, so the two tabs show one image until one of them is
        /// reassigned.
        /// </summary>
        public static string LeaningCourseTabbedPageConfigurationIcon { get; set; } = "images/icons/course.png";
        /// <summary>
        /// Back and forward use the same carat files as QuestionnairePreviousQuestionIconImage and
        /// QuestionnaireNextQuestionIconImage.
        /// </summary>
        public static string LeaningCourseNavigationPageBackIcon { get; set; } = "images/icons/carat-l-white44.png";
        public static string LeaningCourseNavigationPageForwardIcon { get; set; } = "images/icons/carat-r-white44.png";
        /// <summary>
        /// The completion success and failure images share their files with
        /// QuestionChoiceCorrectIconImage, QuestionChoiceIncorrectIconImage, FeedbackSuccessImage
        /// and FeedbackErrorImage.
        /// </summary>
        public static string LeaningCourseCompletionSuccessImage { get; set; } = "images/success-icon.png";
        public static string LeaningCourseCompletionFailureImage { get; set; } = "images/error-icon.png";

        //TUTORIALS
        public static string TutorialsNavMenuButtonIcon { get; set; } = "images/icons/help-white30.png";

        //NOTES
        public static string NotesNavMenuButtonIcon { get; set; } = "images/icons/help-white30.png";

        //MANAGE CACHE
        public static string ManageCacheClearMenuButtonIcon { get; set; } = string.Empty;


        //QUESTIONNAIRE
        public static string QuestionChoiceCheckedIconImage { get; set; } = "images/icons/plus.png";
        /// <summary>
        /// The unchecked choice uses draft.png, the same default as
        /// FormInstanceDetailsEditNameIconImage.
        /// </summary>
        public static string QuestionChoiceUnCheckedIconImage { get; set; } = "images/icons/draft.png";
        public static string QuestionChoiceCorrectIconImage { get; set; } = "images/success-icon.png";
        public static string QuestionChoiceIncorrectIconImage { get; set; } = "images/error-icon.png";

        /// <summary>
        /// The exit icon shares delete-red.png with LeaningCourseTabbedPageExitIcon,
        /// FormEditExitIconImage, CommandCoinExitMenuItemIconImage, PdfPreviewCloseIconImage and
        /// ModalCloseIconImage.
        /// </summary>
        public static string QuestionnaireExitIconImage { get; set; } = "images/icons/delete-red.png";
        public static string QuestionnaireNextQuestionIconImage { get; set; } = "images/icons/carat-r-white44.png";
        public static string QuestionnairePreviousQuestionIconImage { get; set; } = "images/icons/carat-l-white44.png";
        /// <summary>
        /// Finish and submit both default to save.png, as do FormInstanceDetailsSaveNameIconImage
        /// and FormEditSaveIconImage.
        /// </summary>
        public static string QuestionnaireFinishIconImage { get; set; } = "images/icons/save.png";
        public static string QuestionSubmitAnswerIconImage { get; set; } = "images/icons/save.png";

        //FORMS
        public static string FormDraftCellInfoIconImage { get; set; } = "images/icons/info-black.png";
        /// <summary>
        /// The neutral, success and error export icons all default to pdf.png. The three export
        /// states look the same until they are given different paths.
        /// </summary>
        public static string FormDraftCellExportNeutralIconImage { get; set; } = "images/icons/pdf.png";
        public static string FormDraftCellExportSuccessIconImage { get; set; } = "images/icons/pdf.png";
        public static string FormDraftCellExportErrorIconImage { get; set; } = "images/icons/pdf.png";
        public static string FormInstanceDetailsEditNameIconImage { get; set; } = "images/icons/draft.png";
        public static string FormInstanceDetailsSaveNameIconImage { get; set; } = "images/icons/save.png";
        /// <summary>
        /// FormEditResetIconImage shares reset.png with both command coin clear icons.
        /// </summary>
        public static string FormEditResetIconImage { get; set; } = "images/icons/reset.png";
        public static string FormEditExportIconImage { get; set; } = "images/icons/pdf.png";
        /// <summary>
        /// Print defaults to the same pdf.png as export, so the two toolbar items match until one
        /// is reassigned.
        /// </summary>
        public static string FormEditPrintIconImage { get; set; } = "images/icons/pdf.png";
        public static string FormEditSaveIconImage { get; set; } = "images/icons/save.png";
        public static string FormEditExitIconImage { get; set; } = "images/icons/delete-red.png";
        public static string FormAddDraftIconImage { get; set; } = "images/icons/plus.png";

        //TALSATOR COMMAND COIN
        public static string CommandCoinAddMenuItemIconImage { get; set; } = "images/icons/plus.png";
        public static string CommandCoinExportMenuItemIconImage { get; set; } = "images/icons/pdf.png";
        /// <summary>
        /// Clear and clear-all both default to reset.png, so the two menu items show the same image
        /// by default.
        /// </summary>
        public static string CommandCoinClearMenuItemIconImage { get; set; } = "images/icons/reset.png";
        public static string CommandCoinClearAllMenuItemIconImage { get; set; } = "images/icons/reset.png";
        public static string CommandCoinExitMenuItemIconImage { get; set; } = "images/icons/delete-red.png";
        public static string CommandCoinAPFIconImage { get; set; } = "";
        public static string CommandCoinORFIconImage { get; set; } = "";
        public static string CommandCoinPersonalIconImage { get; set; } = "";

        //PDF Preview
        public static string PdfPreviewShareIconImage { get; set; } = "images/icons/ShareFile.png";
        /// <summary>
        /// The close icon here and ModalCloseIconImage share delete-red.png with the exit icons.
        /// </summary>
        public static string PdfPreviewCloseIconImage { get; set; } = "images/icons/delete-red.png";
        public static string ModalCloseIconImage { get; set; } = "images/icons/delete-red.png";

        //STATUSBAR
        public enum StatusBarTheme
        {
            /// <summary>
            /// Default is 0 and Light is 1 by order of declaration, so reordering the members
            /// changes any stored or cast integer values. Because the enum is nested, it is named
            /// DynamicStyles.StatusBarTheme outside this class.
            /// </summary>
            Default,
            Light
        }

        //NavBar
        public static Xamarin.Forms.Color NavBarBackgroundColor = Xamarin.Forms.Color.Navy;
        /// <summary>
        /// The NavBar members are fields. By default the bar is Navy with a White tint, not
        /// translucent, with font size 14 and an empty font family.
        /// </summary>
        public static Xamarin.Forms.Color NavBarTintColor = Xamarin.Forms.Color.White;
        public static bool NavBarIsTranslucent = false;
        public static double NavBarFontSize = 14;
        public static string NavBarFontFamily = string.Empty;
        public static string MainNavBarBackButtonImage = string.Empty;

        //ID CLASSES
        //ConfigurationSelectionCell
        public static Xamarin.Forms.Color ConfigurationSelectionCellProgressIndicatorColor = Xamarin.Forms.Color.Navy;
        /// <summary>
        /// The progress indicator defaults to Navy, and its base and text colors both default to
        /// Gray.
        /// </summary>
        public static Xamarin.Forms.Color ConfigurationSelectionCellProgressIndicatorBaseColor = Xamarin.Forms.Color.Gray;
        public static Xamarin.Forms.Color ConfigurationSelectionCellProgressIndicatorTextColor = Xamarin.Forms.Color.Gray;

        //LoadingProgressPopUpPage
        public static Xamarin.Forms.Color LoadingProgressPopUpPageProgressIndicatorColor = Xamarin.Forms.Color.Navy;
        public static Xamarin.Forms.Color LoadingProgressPopUpPageProgressIndicatorBaseColor = Xamarin.Forms.Color.Gray;
        /// <summary>
        /// This text color keeps its leading underscore as its name. It is public like the others,
        /// so every reference must use that exact name.
        /// </summary>
        public static Xamarin.Forms.Color _loadingProgressPopUpPageProgressIndicatorTextColor = Xamarin.Forms.Color.White;
        public static Xamarin.Forms.Color LoadingProgressPopUpPageFrameColor = Xamarin.Forms.Color.Black;
        /// <summary>
        /// The popup frame defaults to Black with a White outline over a Transparent page
        /// background.
        /// </summary>
        public static Xamarin.Forms.Color LoadingProgressPopUpPageFrameOutlineColor = Xamarin.Forms.Color.White;
        public static Xamarin.Forms.Color LoadingProgressPopUpPageBackgroundColor = Xamarin.Forms.Color.Transparent;

        //ReferenceMasterTable
        public static Xamarin.Forms.Color ReferenceMasterTableSeparatorColor = Xamarin.Forms.Color.Navy;
        /// <summary>
        /// The reference and learning course master tables have matching defaults, Navy separators
        /// and Black section headers, but each table has its own fields.
        /// </summary>
        public static Xamarin.Forms.Color ReferenceMasterTableSectionHeaderTextColor = Xamarin.Forms.Color.Black;
        
        //LearningCourseMasterTable
        public static Xamarin.Forms.Color LearningCourseMasterTableSeparatorColor = Xamarin.Forms.Color.Navy;
        /// <summary>
        /// The selected background of every list cell below defaults to WhiteSmoke, each in its own
        /// field, so one cell type can be restyled without touching the rest.
        /// </summary>
        public static Xamarin.Forms.Color LearningCourseMasterTableSectionHeaderTextColor = Xamarin.Forms.Color.Black;

        //ReferenceMasterCell
        public static Xamarin.Forms.Color ReferenceMasterCellContainerSelectedBackgroundColor = Xamarin.Forms.Color.WhiteSmoke;

        //LearningCourseMasterCell
        public static Xamarin.Forms.Color LearningCourseMasterCellContainerSelectedBackgroundColor = Xamarin.Forms.Color.WhiteSmoke;

        //ContentLinkCell
        public static Xamarin.Forms.Color ContentLinkCellContainerSelectedBackgroundColor = Xamarin.Forms.Color.WhiteSmoke;

        //RSSCell
        public static Xamarin.Forms.Color RSSCellContainerSelectedBackgroundColor = Xamarin.Forms.Color.WhiteSmoke;

        //ManageCacheCell
        public static Xamarin.Forms.Color ManageCacheCellContainerSelectedBackgroundColor = Xamarin.Forms.Color.WhiteSmoke;

        //MapLocationCell
        public static Xamarin.Forms.Color MapLocationCellContainerSelectedBackgroundColor = Xamarin.Forms.Color.WhiteSmoke;

        //ConfigurationSelectionCell
        public static Xamarin.Forms.Color ConfigurationSelectionCellContainerSelectedBackgroundColor = Xamarin.Forms.Color.WhiteSmoke;

        //GlossaryEntryCell
        public static Xamarin.Forms.Color GlossaryEntryCellContainerSelectedBackgroundColor = Xamarin.Forms.Color.WhiteSmoke;

        //FormDraftCell
        public static Xamarin.Forms.Color FormDraftCellContainerSelectedBackgroundColor = Xamarin.Forms.Color.WhiteSmoke;

        //CommandCoinListCell
        public static Xamarin.Forms.Color CommandCoinListCellContainerSelectedBackgroundColor = Xamarin.Forms.Color.WhiteSmoke;

        //QuestionnaireAttemptReviewQuestionCell
        public static Xamarin.Forms.Color QuestionnaireAttemptReviewQuestionCellContainerSelectedBackgroundColor = Xamarin.Forms.Color.WhiteSmoke;
        
        //LearningCourseTabbedPage
        public static Xamarin.Forms.Color LearningCourseTabIconColor = Xamarin.Forms.Color.White;
        /// <summary>
        /// FromHex parses the hex string when the type is initialized. Selected icon and selected
        /// text share one value, while unselected icon and unselected text are both White.
        /// </summary>
        public static Xamarin.Forms.Color LearningCourseSelectedTabIconColor = Xamarin.Forms.Color.FromHex("#F6B40E");
        public static Xamarin.Forms.Color LearningCourseTabTextColor = Xamarin.Forms.Color.White;
        public static Xamarin.Forms.Color LearningCourseSelectedTabTextColor = Xamarin.Forms.Color.FromHex("#F6B40E");

        //ReferenceMasterPages
        public static string ReferenceMasterCategoryNavigationIconImage { get; set; } = string.Empty;
        /// <summary>
        /// The ReferenceMaster icons mirror the general icon names with a prefix, and all of them
        /// start empty. They are read and set apart from the unprefixed members.
        /// </summary>
        public static string ReferenceMasterInternalPageIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterExternalPageIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterDocumentIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterInterfaceIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterVideoIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterQuestionnaireIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterGlossaryIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterRSSFeedIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterMapIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterMapLocationIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterCommandIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterEmailIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterFormIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterPhoneIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterRoleIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterLinkIconImage { get; set; } = string.Empty;
        /// <summary>
        /// LinkExpandedIconImage and LinkCollapsedIconImage default to SVG paths, but these
        /// ReferenceMaster expanded and collapsed icons start as string.Empty.
        /// </summary>
        public static string ReferenceMasterLinkExpandedIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterLinkCollapsedIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterLinkViewedCompleteIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterLinkViewedIncompleteIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterLinkNotViewedIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterLinkFavoriteActiveIconImage { get; set; } = string.Empty;
        public static string ReferenceMasterLinkFavoriteInactiveIconImage { get; set; } = string.Empty;

        /// <summary>
        /// The feedback images use the same success-icon.png and error-icon.png defaults as the
        /// completion and choice result images.
        /// </summary>
        public static string FeedbackSuccessImage { get; set; } = "images/success-icon.png";
        public static string FeedbackErrorImage { get; set; } = "images/error-icon.png";
    }
}
