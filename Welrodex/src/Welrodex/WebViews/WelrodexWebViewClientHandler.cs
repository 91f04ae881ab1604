// The web views' default client handler: app://, emcms:// and content URLs go to the app's models, pages and Razor views.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PCLStorage;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using XLabs.Ioc;
using WELRODEX.Abstractions;
using WELRODEX.Constants;
using WELRODEX.Data;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Forms;
using WELRODEX.Forms.Pages;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebViews.RazorViews;
using WELRODEX.WebViews.RazorViews.Models;
using InterfaceWebView = WELRODEX.Forms.Components.InterfaceWebView;
using Page = Xamarin.Forms.Page;

namespace WELRODEX.WebViews
{
    /// <summary>
    /// Turns URLs that web views ask to load into app work, either as a lookup and page push or as
    /// a rendered Razor page that is cached to a file and loaded by script. InterceptClientRequest
    /// returns true for every protocol it consumes and false only for protocols it does not know.
    /// The view and the install folder are the only state it holds.
    /// </summary>
    public class WelrodexWebViewClientHandler : IHtmlWebViewClientHandler
    {
        /// <summary>
        /// Each action reaches the UI through this view: navigation, alerts, calendar and reminder
        /// calls, and the script runs that ExecuteJS sends.
        /// </summary>
        protected readonly IWelrodexWebView View;
        /// <summary>
        /// Cache writes generated pages into this folder. The main category page path and the
        /// completion certificate path are also built from it.
        /// </summary>
        protected readonly string InstallLocation;

        public WelrodexWebViewClientHandler(IWelrodexWebView view, string appInstallLocation)
        {
            View = view;
            InstallLocation = appInstallLocation;
        }

        /// <summary>
        /// The result comes from the first source that decides. A registered custom handler answers
        /// first; otherwise the protocol selects a case. Every matched case returns true, and so
        /// does any exception caught below.
        /// </summary>
        public virtual async Task<bool> InterceptClientRequest(string strUrl)
        {
            var custom = Resolver.Resolve<ICustomFunctionality>();
            // When no ICustomFunctionality is registered, the result counts as 0 and the built-in
            // routing runs.
            var customResult = custom == null ? 0 : await custom.InterceptClientRequest(strUrl, View);
            // Any non-zero answer is final. A value of 2 reports the URL as handled, and any other
            // value, such as 1, reports it as unhandled.
            if (customResult != 0)
                return customResult == 2;

            // The parser supplies the protocol, the action part and the named parameters that
            // every case below reads.
            var parser = new UrlActionParser(strUrl);
            // If the action part is not a GUID, id stays Guid.Empty. The lookups then run with
            // Guid.Empty, and the image case uses this to tell a stored image from a file path.
            Guid.TryParse(parser.Action, out var id);
            // Captured as a delegate so the same push can be handed to OnClick implementations and
            // to the static EMCMS handler.
            Func<Page, Task> push = View.Navigation.PushAsync;
            // An exception thrown anywhere in the switch, including inside awaited UI-thread work,
            // is shown in the page. The URL still counts as handled.
            try
            {
                switch (parser.Protocol.ToLowerInvariant())
                {
                    // These three schemes share one dispatch, keyed on the action part.
                    case "app":
                    case "edivo":
                    case "talrafen":
                        await OnUIThread(() => DoAppAction(parser));
                        return true;
                    // Web addresses open in a new web view, so this view keeps its page.
                    case "http":
                    case "https":
                        await OnUIThread(() => View.ShowUrlOnNewWebView(strUrl));
                        return true;
                    // The static handler receives the view's loading toggle, alert, confirm dialog
                    // and both kinds of navigation as delegates. It holds no reference to this
                    // handler.
                    case "emcms":
                        await OnUIThread(() => EMCMSRequestHandler(parser, View.ToggleLoading, (title, message) => View.Alert(title, message),
                            View.AlertDialog, push, View.Navigation.PushModalAsync));
                        return true;
                    case "tel":
                        // The action part is passed on as the number to call. This is the one case
                        // that doesn't run through OnUIThread.
                        View.DoCallTelephoneNumber(parser.Action);
                        return true;
                    case "mailto":
                        // The whole URL, not only its action part, goes to the native opener.
                        Resolver.Resolve<INativeOperations>().OpenUrlExternally(strUrl);
                        return true;
                    case "pdfviewer":
                        // The action part arrives URL-encoded and is decoded into the path that
                        // gets displayed.
                        await OnUIThread(() => View.DoPdfDisplay(WelrodexShared.UrlDecode(parser.Action)));
                        return true;
                    case "link":
                        // An unknown id gives null. The null makes inCourse false, so the
                        // validation is skipped and the NotFound branch runs.
                        var link = await LinkLib.GetLinkAsync(id);
                        // A learning course's link passes the course's locks first; the links viewed then go to its main view, the one page that shows them.
                        var inCourse = link != null && ApplicationSettings.AppType == ApplicationSettings.ApplicationType.LearningCourse;
                        // A blocked link still returns true, so nothing else loads it. The
                        // validators have already shown the reason.
                        if (inCourse && !await ValidateLinkForLegalNavigation(link, View as InterfaceWebView))
                            return true;
                        await OnUIThread(() => link == null ? NotFound() : link.OnClick(push, CallingPage));
                        // The viewed links are sent as one string with "#linkItem_<id>::" for each
                        // link. For links a and b this gives "#linkItem_a::#linkItem_b::".
                        if (inCourse && View is WELRODEX.Forms.Components.MainInterfaceWebView)
                            ExecuteJS(JsFunctions.setViewedContent(string.Concat((await ViewedContentLib.GetViewedLinksByUserIdAsync(Guid.Empty)).Select(l => "#linkItem_" + l.LinkId + "::"))));
                        return true;
                    case "content":
                        var content = await ContentLib.GetContentAsync(id);
                        // A missing record shows the not-found error in the page, but the URL
                        // still counts as handled.
                        await OnUIThread(() => content == null ? NotFound() : content.OnClick(push));
                        return true;
                    case "category":
                        var category = await CategoryLib.GetCategoryAsync(id);
                        var rootLinks = category == null ? null : await CategoryLib.GetRootLinksAsync(category);
                        // A missing category, or one with no root links, shows not-found. A single
                        // root link opens directly, and two or more open a list page titled with
                        // the category.
                        await OnUIThread(() => rootLinks == null || rootLinks.Count == 0 ? NotFound()
                            : rootLinks.Count == 1 ? rootLinks[0].OnClick(push)
                            : push(new LinkListPage(rootLinks, true, true) { Title = category.CategoryTitle }));
                        return true;
                    case "image":
                        // Only a GUID action means a stored image. Any other action is read below
                        // as a relative file path.
                        if (id != Guid.Empty)
                            return await Open(await ImageLib.GetImageAsync(id));
                        // A file of the configuration (a question's picture): its image page, a popup when Modal=true.
                        var imagePage = await Data.Models.Image.GetImagePageFromFile(await FileSystem.Current.GetFileFromPathAsync(parser.Action.RelativePathToFullPath()), string.Empty, bool.TryParse(parser.GetParameterValue("Modal"), out var modal) && modal);
                        // A popup page goes through the popup plugin's PushPopupAsync, and any
                        // other page is pushed normally.
                        await OnUIThread(() => imagePage == null ? NotFound() : imagePage is PopupPage popup ? View.Navigation.PushPopupAsync(popup) : push(imagePage));
                        return true;
                    case "video":
                        // These lookups all go through Open, so they return true whether or not
                        // the record exists.
                        return await Open(await VideoLib.GetVideoAsync(id));
                    case "form":
                        // This lookup is synchronous, unlike the other lookups, which are awaited.
                        return await Open(FormLib.GetFormById(id));
                    case "domamap":
                        return await Open(await MapLib.GetMapAsync(id));
                    case "maplocation":
                        return await Open(await MapLocationLib.GetMapLocationAsync(id));
                    default:
                        // Any other protocol is reported as unhandled here.
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Only the exception's message reaches the page, and the URL counts as handled so
                // that no further load is tried.
                ExecuteJS(JsFunctions.raiseApplicationErrorOnClient(ex.Message));
                return true;
            }
        }

        /// <summary>
        /// Dispatches on the action part against the Actions constants, and does nothing when no
        /// case matches. Parameter gives an empty string for a missing name. IdParameter gives
        /// Guid.Empty for a missing or malformed id. reverse is true only when "Reverse" parses as
        /// true: "True" and "true" pass, while "1" or an absent value give false.
        /// </summary>
        protected virtual async Task DoAppAction(UrlActionParser parser)
        {
            string Parameter(string name) => parser.GetParameterValue(name, string.Empty);
            Guid IdParameter(string name) => Guid.TryParse(Parameter(name), out var value) ? value : Guid.Empty;
            bool reverse = bool.TryParse(Parameter("Reverse"), out var r) && r;

            switch (parser.Action)
            {
                case Actions.FetchCategoryContent:
                    var category = await CategoryLib.GetCategoryAsync(IdParameter("CategoryId"));
                    if (category == null) { await NotFound(); break; }
                    // The file name is fixed for each category, so fetching the same category
                    // again overwrites one file. Most other pages get a new GUID name on every
                    // render.
                    var categoryPage = await Cache(new CategoryView { Model = category }.GenerateString(), HtmlResourcesHelper.GetSafeHtmlFileNameFromCategoryId(category.CategoryId) + ".htm");
                    ExecuteJS(JsFunctions.setNewActiveCategoryId(category.CategoryId));
                    // The active category id is set before the frame moves to the cached page.
                    ExecuteJS(JsFunctions.transitionUrlOnFrame(categoryPage, "none", true, category.CategoryTitle));
                    break;
                case Actions.LoadMainCategoryPage:
                    // The main category page is not rendered here. Its existing file in the
                    // install folder is shown again.
                    ExecuteJS(JsFunctions.showMainCategoryPage(Path.Combine(InstallLocation, HtmlResourcesHelper.currentCategoryViewFileName)));
                    break;
                case Actions.LoadEmergencyPage:
                    // The emergency category is found by the exact title "Emergency". If it is
                    // missing, not-found is shown and nothing loads.
                    var emergency = await CategoryLib.GetCategoryByCategoryTitleAsync("Emergency");
                    if (emergency == null) { await NotFound(); break; }
                    ExecuteJS(JsFunctions.showEmergencyPage(await Cache(new CategoryView { Model = emergency }.GenerateString(), HtmlResourcesConstants.Files.EmergencyPageFileName)));
                    break;
                case Actions.LoadFirstCategoryTopContent:
                    // A tablet's main view asks for it once loaded: the first category's top link opens, as a course's next category's does.
                    var firstCategory = (await CategoryLib.GetCategoriesAsync()).FirstOrDefault();
                    // With no categories, or a first category without root links, topLink is null.
                    // The completed task is awaited and nothing opens.
                    var topLink = firstCategory == null ? null : (await CategoryLib.GetRootLinksAsync(firstCategory)).FirstOrDefault();
                    await (topLink?.OnClick(View.Navigation.PushAsync) ?? Task.CompletedTask);
                    break;
                case Actions.ShowFavorites:
                    // A fresh GUID file is written each time. SetActiveFavorites then gets the
                    // current favorites list together with this page's path.
                    var favoritesPage = await Cache(new CategoryView { Model = UserFavorites.Instance }.GenerateString(), HtmlResourcesConstants.Files.FavoritesPageHtmlFilePrefix + Guid.NewGuid() + ".htm");
                    ExecuteJS(JsFunctions.transitionUrlOnFrame(favoritesPage, "none", true, "Favorites"));
                    ExecuteJS(JsFunctions.SetActiveFavorites(await UserFavorites.Instance.GetFavoriteJsListAsync(), favoritesPage));
                    break;
                case Actions.SaveContentToFavorites:
                case Actions.RemoveContentFromFavorites:
                    // Saving and removing both build a Favorite from the current user and the
                    // LinkId parameter. A missing or malformed LinkId becomes Guid.Empty.
                    var favorite = new Favorite { UserId = UserFavorites.Instance.UserId, LinkId = IdParameter("LinkId") };
                    if (parser.Action == Actions.SaveContentToFavorites)
                        await favorite.AddAsync();
                    else
                        await ((await favorite.GetMatchingFavoriteAsync())?.DeleteAsync() ?? Task.CompletedTask);
                    // After either change the list is sent again, this time without a page path.
                    ExecuteJS(JsFunctions.SetActiveFavorites(await UserFavorites.Instance.GetFavoriteJsListAsync()));
                    break;
                case Actions.LoadSearchPage:
                    // A missing Query parameter searches with an empty string.
                    var searchPage = await Cache(new CategoryView { Model = new SearchResults(Parameter("Query")) }.GenerateString(), HtmlResourcesConstants.Files.SearchPageHtmlFilePrefix + Guid.NewGuid() + ".htm");
                    ExecuteJS(JsFunctions.transitionUrlOnFrame(searchPage, "none", true, "Search Results"));
                    break;
                case Actions.LoadAboutPage:
                    // Only the main interface's views show the about view in their frame; another page opens the about page.
                    if (!(CallingPage is MainInterfacePage)) { await View.Navigation.PushAsync(new AboutPage()); break; }
                    ExecuteJS(JsFunctions.showAboutPage(await Cache(new AboutView().GenerateString(), HtmlResourcesConstants.Files.AboutHtmlFilePrefix + Guid.NewGuid() + ".htm")));
                    break;
                case Actions.LoadSettingsPage:
                    ExecuteJS(JsFunctions.showSettingsPage(await Cache(new SettingsView().GenerateString(), HtmlResourcesConstants.Files.SettingsHtmlFilePrefix + Guid.NewGuid() + ".htm")));
                    break;
                case Actions.LoadHelpPage:
                    // The reference main view loads it on its help frame, the course's on its content frame.
                    var helpPage = ApplicationSettings.HelpPageLocation.RelativePathToFullPath();
                    ExecuteJS(ApplicationSettings.AppType == ApplicationSettings.ApplicationType.Reference ? JsFunctions.loadUrlOnHelpPageFrame(helpPage) : JsFunctions.loadHelpPage(helpPage));
                    break;
                case Actions.LoadEmptyNotesPage:
                    ExecuteJS(JsFunctions.loadNotesPage(await Cache(new NotesView().GenerateString(), HtmlResourcesConstants.Files.NotesPageFilePrefix + Guid.NewGuid() + ".htm")));
                    break;
                case Actions.LoadReminderPage:
                    View.LoadReminderPage(reverse);
                    break;
                case Actions.LoadAddReminderPage:
                    View.DoLoadAddReminderPage(Parameter("TargetTimestamp"));
                    break;
                case Actions.EditReminder:
                    // A missing or malformed ReminderId reaches the lookup as Guid.Empty, and the
                    // view receives whatever that lookup returns.
                    View.DoEditReminder(ReminderLib.GetReminder(IdParameter("ReminderId")));
                    break;
                case Actions.DeleteReminder:
                    View.DoDeleteReminder(ReminderLib.GetReminder(IdParameter("ReminderId")));
                    break;
                case Actions.LoadPnPReminderList:
                    ExecuteJS(JsFunctions.showExternalPageOnSettingsFrame(await Cache(new PNPReminderListView().GenerateString(), HtmlResourcesConstants.Files.AddReminderHtmlFilePrefix + Guid.NewGuid() + ".htm"), reverse));
                    break;
                case Actions.CreateAndShowReminderList:
                    // The list's items become events of a calendar titled after the list, from the chosen moment (UTC ms of the date and time entered) on.
                    var reminderList = await ReminderListLib.GetReminderListAsync(IdParameter("ReminderListId"));
                    if (reminderList == null) { await NotFound(); break; }
                    var reminderListItems = await reminderList.GetAllReminderListItemsAsync();
                    // TimeStamp must be a whole number of milliseconds. For example, 0 gives
                    // 1970-01-01 00:00 UTC. A missing or non-numeric value makes long.Parse throw,
                    // and InterceptClientRequest shows that as an error.
                    var periodStart = DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(Parameter("TimeStamp"))).UtcDateTime;
                    // A span such as "7.00:00:00" puts the end seven days after the start. A span
                    // that can't be parsed makes the end equal to the start.
                    var periodEnd = TimeSpan.TryParse(reminderList.ReminderListEndTimeSpan, out var reminderListPeriod) ? periodStart + reminderListPeriod : periodStart;
                    // All calendar work waits for the permission callback. A missing calendar is
                    // created first, each item is added, and then the page is rendered from every
                    // reminder in that calendar.
                    View.RequestCalendarPermissionAndDoAction(async () =>
                    {
                        var reminderListTitle = reminderList.ReminderListTitle;
                        if (!View.CalendarExistsWithTitle(reminderListTitle))
                            View.InitiateCalendarWithTitle(reminderListTitle);
                        foreach (var reminderListItem in reminderListItems)
                            View.CreateNativeReminderFromReminderListItem(periodStart, periodEnd, reminderListTitle, reminderListItem);
                        var reminderListModel = new ReminderListViewModel { ReminderListTitle = reminderListTitle, ReminderListJSON = Reminder.GetReminderDisplayJson(View.GetAllRemindersForCalendarWithTitle(reminderListTitle)) };
                        ExecuteJS(JsFunctions.showExternalPageOnSettingsFrame(await Cache(new ReminderListView { Model = reminderListModel }.GenerateString(), HtmlResourcesConstants.Files.RemindersHtmlFilePrefix + Guid.NewGuid() + ".htm"), reverse));
                    });
                    break;
                case Actions.DeleteReminderList:
                    View.DeleteNativeCalendarWithTitle(Parameter("ReminderListTitle"));
                    // The reminders are read back under the same title after the calendar is
                    // deleted, and the page is refreshed with that result.
                    ExecuteJS(JsFunctions.refreshCalendar(Reminder.GetReminderDisplayJson(View.GetAllRemindersForCalendarWithTitle(Parameter("ReminderListTitle")))));
                    break;
                case Actions.LoadTutorialPage:
                    View.LoadTutorialPage();
                    break;
                case Actions.CloseTutorials:
                    View.CloseTutorials();
                    break;
                case Actions.DoAppRatingPrompt:
                    await View.DoAppRatingPrompt();
                    break;
                case Actions.LoadRoleSelectionView:
                    View.LoadRoleSelectionView();
                    break;
                case Actions.LoadConfigurationSelectionView:
                    View.LoadConfigurationSelectionView();
                    break;
                case Actions.LoadDefaultConfiguration:
                    View.LoadDefaultConfiguration();
                    break;
                case Actions.PopCurrentInterface:
                    View.PopCurrentInterface();
                    break;
                case Actions.DismissPopUp:
                    // The popup is closed through ImagePopUpPage's static instance, not through
                    // the view.
                    ImagePopUpPage.DismissInstance();
                    break;
                case Actions.DoNativeBackButton:
                    await View.DoNativeBackButton();
                    break;
                case Actions.SendCourseCompletion:
                case Actions.ResendCourseCompletion:
                    // Sending and resending make the same call with the same two parameters.
                    await View.SendCourseCompletion(Parameter("DODID"), Parameter("ConfirmationEmail"));
                    break;
                case Actions.PrintCourseCompletionCertificate:
                    // The certificate path is always the install folder plus the certificate file
                    // name with ".pdf".
                    await View.PrintCourseCompletionCertificate(Path.Combine(InstallLocation, HtmlResourcesConstants.Files.CompletionCertificateFileName + ".pdf"), Parameter("FullName"));
                    break;
                case Actions.RePrintCompletionCertificate:
                    // A reprint shows the stored certificate path and does not create the
                    // certificate again.
                    await View.DoPdfDisplay(CourseCompletionInfo.CurrentCourseInfo.CompletionCertificatePath, "Certificate of Completion");
                    break;
                case Actions.ManageCachedDocuments:
                    await View.LoadManageCachedDocumentsPage(reverse);
                    break;
                case Actions.ViewDocumentAtLocation:
                    await View.DoPdfDisplay(Parameter("FileLocation"));
                    break;
                case Actions.DeleteDocumentAtLocation:
                    var document = await FileSystem.Current.GetFileFromPathAsync(Parameter("FileLocation"));
                    // A file that isn't found is skipped, and the list is reloaded either way with
                    // reverse fixed at false.
                    if (document != null)
                        await document.DeleteAsync();
                    await View.LoadManageCachedDocumentsPage(false);
                    break;
                case Actions.ClearAllCachedDocuments:
                    // Deletes each PDF that GetCachedDocuments finds, then empties the page's list
                    // without rendering it again.
                    foreach (var cached in await GetCachedDocuments())
                        await cached.DeleteAsync();
                    ExecuteJS(JsFunctions.clearCachedDocumentsListItems());
                    break;
                case Actions.LoadDocument:
                    await View.DoPdfDisplay(IdParameter("DocumentId"));
                    break;
                case Actions.LoadUrl:
                    await View.ShowUrlOnNewWebView(Parameter("Url"));
                    break;
                case Actions.LoadQuestionnaire:
                    await Open(await QuestionnaireLib.GetQuestionnaireAsync(IdParameter("QuestionnaireId")));
                    break;
                case Actions.LoadQuestionPage:
                    // The answers stay in the container page's script; each question is a page of its own on its content frame.
                    int.TryParse(Parameter("QuestionPlace"), out var questionPlace);
                    int.TryParse(Parameter("NumQuestions"), out var numQuestions);
                    var questionnaireQuestion = new QuestionnaireQuestion(IdParameter("QuestionnaireId"), questionPlace, numQuestions, Parameter("QuestionsSignature"));
                    string questionHtml;
                    // The type name picks the view. Any other name, or a question without a type,
                    // gets the general QuestionView.
                    switch (questionnaireQuestion.question.QuestionQuestionType?.QuestionTypeName)
                    {
                        case "Matching - DropDown": questionHtml = new DropDownMatchingQuestionView { Model = questionnaireQuestion }.GenerateString(); break;
                        case "Matching - Drag": questionHtml = new DragMatchingQuestionView { Model = questionnaireQuestion }.GenerateString(); break;
                        default: questionHtml = new QuestionView { Model = questionnaireQuestion }.GenerateString(); break;
                    }
                    var questionPage = await Cache(questionHtml, HtmlResourcesConstants.Files.QuestionHtmlFilePrefix + Guid.NewGuid() + ".htm");
                    ExecuteJS(JsFunctions.transitionUrlOnFrame(questionPage, "none", false, questionnaireQuestion.questionnaire.QuestionnaireName));
                    break;
                case Actions.LoadQuestionnaireResultPage:
                    var resultsQuestionnaire = await QuestionnaireLib.GetQuestionnaireAsync(IdParameter("QuestionnaireId"));
                    if (resultsQuestionnaire == null) { await NotFound(); break; }
                    var resultsPage = await Cache(new QuestionnaireResultsView { Model = resultsQuestionnaire }.GenerateString(), HtmlResourcesConstants.Files.QuestionnaireResultsHtmlFilePrefix + Guid.NewGuid() + ".htm");
                    ExecuteJS(JsFunctions.transitionUrlOnFrame(resultsPage, "none", false, resultsQuestionnaire.QuestionnaireName));
                    break;
                case Actions.SetLastActiveContentAsViewedAndRecordAssesmentScore:
                    // The results page's script grades the attempt and sends its score; a pre-test, or a pass, marks the questionnaire viewed.
                    var scoredQuestionnaire = await QuestionnaireLib.GetQuestionnaireAsync(IdParameter("QuestionnaireId"));
                    if (scoredQuestionnaire == null) { await NotFound(); break; }
                    // Values that can't be parsed become 0 or false. A missing "Passed" on a
                    // graded attempt therefore records the score but does not mark the
                    // questionnaire as viewed.
                    float.TryParse(Parameter("AssesmentScore"), out var assesmentScore);
                    bool.TryParse(Parameter("IsPreTest"), out var isPreTest);
                    bool.TryParse(Parameter("Passed"), out var passed);
                    // A score is saved on every call. CategoryId is Guid.Empty when the
                    // questionnaire has no parent category.
                    await new QuestionnaireScore
                    {
                        QuestionnaireId = scoredQuestionnaire.QuestionnaireId,
                        CategoryId = (await scoredQuestionnaire.GetParentCategoryAsync())?.CategoryId ?? Guid.Empty,
                        Score = assesmentScore,
                        IsPreTest = isPreTest
                    }.AddAsync();
                    // For example, a pre-test scored 40 is marked viewed, while a failed attempt
                    // that is not a pre-test is only recorded.
                    if (isPreTest || passed)
                        await ViewedContentLib.MarkQuestionnaireViewed(scoredQuestionnaire.QuestionnaireId);
                    break;
                case Actions.LoadLearningCourseInfoPage:
                    ExecuteJS(JsFunctions.showAboutPage(await Cache(new LearningCourseInfoView().GenerateString(), HtmlResourcesConstants.Files.LearningCourseInfoHtmlFilePrefix + Guid.NewGuid() + ".htm")));
                    break;
                case Actions.LoadLearningCourseCompletionPage:
                    ExecuteJS(JsFunctions.showLearningCourseCompletionPage(await Cache(new LearningCourseCompletionView().GenerateString(), HtmlResourcesConstants.Files.LearningCourseCompletionHtmlFilePrefix + Guid.NewGuid() + ".htm")));
                    break;
                case Actions.LoadGlossary:
                    await Open(await GlossaryLib.GetGlossaryAsync(IdParameter("GlossaryId")));
                    break;
                case Actions.LogVideoPlayTime:
                    // The video page's script sends where it is every two seconds, and 0 near its end; the video resumes there.
                    var video = await VideoLib.GetVideoAsync(IdParameter("VideoId"));
                    // Positions of unknown videos, or of videos that don't track time watched, are
                    // dropped.
                    if (video == null || !video.VideoTrackTimeWatched) break;
                    // The position is stored exactly as the string received, so "0" clears the
                    // resume point.
                    video.LastTimestampWatched = Parameter("TargetTimestamp");
                    await video.Update();
                    break;
                case Actions.LoadFeedbackPage:
                    await View.LoadFeedbackPage();
                    break;
                case Actions.CreateCommandCoinLog:
                    await View.LoadCreateCommandCoinPage(Parameter("CoinType"));
                    break;
                case Actions.OpenCommandCoinLog:
                    await View.LoadCommandCoinTabbedPage();
                    break;
                case Actions.MarkAllContentAsViewed:
                    await ViewedContentLib.MarkAllLinksAsViewedAsync();
                    break;
                case Actions.ClearAllViewedContent:
                    await ViewedContentLib.ClearAllAsync();
                    break;
                case Actions.RaiseNativeAlert:
                    // The parameter names here are lowercase, unlike the capitalized names in the
                    // other cases.
                    await View.Alert(Parameter("title"), Parameter("message"));
                    break;
            }
        }

        /// <summary>
        /// Finds the configuration by the S3 key of the URL without its parameters. A download is
        /// needed when the configuration was never installed or when the server has an update. The
        /// download requires a connection and the user's consent, then the result opens by type.
        /// The handler is static and works only through the delegates it is given.
        /// </summary>
        public static async Task EMCMSRequestHandler(UrlActionParser actionParser, Func<bool, Task> setIsLoading,
            Func<string, string, Task> displayAlert, Func<string, string, string, string, Task<bool>> displayConfirm,
            Func<Page, Task> onNavigation, Func<Page, Task> onModalNavigation)
        {
            var configuration = await AppConfigurationLib.GetAppConfigurationByS3Key(WelrodexShared.UrlToS3Key(actionParser.CleanUrl));
            if (configuration == null)
            {
                await displayAlert("Not Found", "The requested content is not available.");
                return;
            }
            // A Title parameter overrides the configuration's display title in every message and
            // page below.
            var title = actionParser.GetParameterValue("Title", configuration.DisplayTitle);
            if (string.IsNullOrEmpty(configuration.CurrentlyInstalledVersion) || configuration.ServerUpdateAvailable)
            {
                if (!WelrodexShared.ValidInternetConectionExists())
                {
                    await displayAlert("Offline", "Please connect to the internet to download " + title + ".");
                    return;
                }
                if (!await displayConfirm("Download", "Download " + title + " (" + configuration.TotalDownloadSizeDisplay + ")?", "OK", "Cancel"))
                    return;
                await setIsLoading(true);
                // The loading indicator is cleared even when the download throws, and the
                // exception still propagates to the caller.
                try { await configuration.DownloadAndInstall(); }
                finally { await setIsLoading(false); }
            }
            // When PreventNavigationAfterDownload is true, the handler stops after the install,
            // even if no download was needed.
            if (bool.TryParse(actionParser.GetParameterValue("PreventNavigationAfterDownload"), out var prevent) && prevent)
                return;
            switch (configuration.ConfigurationType)
            {
                case ConfigurationType.PDF:
                    // The PDF opens from its download location in a pushed preview page.
                    await onNavigation(new PDFPreviewPage(configuration.DownloadLocation, title));
                    break;
                case ConfigurationType.ZIP:
                case ConfigurationType.TRB:
                    // The data access instance is reset before the configuration boots, so the
                    // boot starts from a fresh instance.
                    await DataAccessAsync.ResetInstance();
                    await configuration.Boot();
                    // As the configuration list boots one: its slides first where tutorials are on and unseen (they go on to the role list); the web
                    // interface in a navigation page of its own, as App.LoadPage puts it, so the pages its links open show over it.
                    await onModalNavigation(!UserSettings.TutorialViewedOnce && ApplicationSettings.EnableTutorials ? new WelrodexNavigationPage(new TutorialPage { loadsMainViewOnExit = true })
                        : ApplicationSettings.UseXamarinFormsInterface ? await App.GetMainInterfacePage() : new WelrodexNavigationPage(new MainInterfacePage()));
                    break;
                default:
                    // Any other configuration type only shows this alert and does not navigate.
                    await displayAlert("Not Supported", "Content of type " + configuration.ConfigurationType + " can't be opened here.");
                    break;
            }
        }

        public async Task CacheAndDisplayLearningCourseResultsPage(bool succes)
        {
            // CertificateHasPrintedOnce is derived from the stored certificate path: it is true
            // for any non-empty path.
            var model = new CourseCompletionResultsViewModel
            {
                SuccessfulCompletionEmail = succes,
                CertificateHasPrintedOnce = !string.IsNullOrEmpty(CourseCompletionInfo.CurrentCourseInfo.CompletionCertificatePath)
            };
            var page = await Cache(new LearningCourseCompletionResultsView { Model = model }.GenerateString(), HtmlResourcesConstants.Files.LearningCourseCompletionResultsHtmlFilePrefix + Guid.NewGuid() + ".htm");
            ExecuteJS(JsFunctions.showExternalPageOnCompleteFrame(page, false));
        }

        /// <summary>
        /// The page's model is the list of PDFs from GetCachedDocuments, the same set that
        /// ClearAllCachedDocuments deletes.
        /// </summary>
        public async Task<string> CacheManageDocumentsPage() =>
            await Cache(new ManageCacheView { Model = await GetCachedDocuments() }.GenerateString(), HtmlResourcesConstants.Files.ManageCacheHtmlFilePrefix + Guid.NewGuid() + ".htm");

        public async Task CacheAndDisplayReminderPage(bool reverse)
        {
            // The reminder page is rendered from the view's reminder JSON and written to a new
            // GUID-named file.
            var page = await Cache(new ReminderView { Model = View.GetReminderDisplayJson() }.GenerateString(), HtmlResourcesConstants.Files.RemindersHtmlFilePrefix + Guid.NewGuid() + ".htm");
            ExecuteJS(JsFunctions.showExternalPageOnSettingsFrame(page, reverse));
        }

        /// <summary>
        /// Sends fresh reminder JSON to the page that is already loaded, without rendering or
        /// caching a new file.
        /// </summary>
        public void RefreshReminderPage() => ExecuteJS(JsFunctions.refreshCalendar(View.GetReminderDisplayJson()));

        public void DoDeleteReminder(Reminder reminder) => View.DoDeleteReminder(reminder);

        /// <summary>
        /// Every script call in this class goes through here. It is marshalled onto the UI thread
        /// and returns at once, so callers cannot wait for the script to finish.
        /// </summary>
        public void ExecuteJS(string js) => View.InvokeOnUIThread(() => View.EvaluateJsOnWebView(js));

        /// <summary>
        /// A null target shows not-found. The method always returns true so the protocol cases can
        /// return its result directly.
        /// </summary>
        protected async Task<bool> Open(WelrodexClickListener target)
        {
            await OnUIThread(() => target == null ? NotFound() : target.OnClick(View.Navigation.PushAsync));
            return true;
        }

        // The page that shows the web view: a form opens modally over it.
        protected Page CallingPage { get { var element = View as Element; while (element != null && !(element is Page)) element = element.Parent; return element as Page; } }

        /// <summary>
        /// Shows the error through script and returns a completed task, so it fits the same
        /// conditional as an OnClick call.
        /// </summary>
        protected Task NotFound()
        {
            ExecuteJS(JsFunctions.raiseApplicationErrorOnClient("The requested content was not found."));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Awaiting this waits for the action's own task. An exception thrown in the action reaches
        /// the caller's try block.
        /// </summary>
        protected static Task OnUIThread(Func<Task> action) => Device.InvokeOnMainThreadAsync(action);

        /// <summary>
        /// Writes the HTML under fileName in the install folder. The returned string is the
        /// location that the page-loading scripts receive.
        /// </summary>
        protected Task<string> Cache(string html, string fileName) =>
            HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(html, fileName, InstallLocation);

        /// <summary>
        /// Links that block viewed tracking always pass. Other links must pass
        /// CanNavigateSequentially; when they fail, an alert shows the link's own message, or the
        /// default message when the link's is empty.
        /// </summary>
        protected async Task<bool> ValidateLinkForLegalViewedNavigation(Link link, InterfaceWebView wv = null)
        {
            bool isNavigationLegal = true;

            if (!link.BlockViewedTracking())
            {
                // Request is a link request
                if (isNavigationLegal && !await link.CanNavigateSequentially())
                {
                    isNavigationLegal = false;

                    // Initialize NavigationPreventionMessage if provided, otherwise set to a default message
                    string NavigationPreventionMessage =
                        string.IsNullOrEmpty(link.LinkNavigationPreventionMessage) ?
                        ApplicationSettings.DefaultNavigationPreventionMessage : link.LinkNavigationPreventionMessage;

                    // The title and button of the alert are fixed; only the message text changes.
                    await wv?.DisplayAlert.Invoke("Navigation Blocked", NavigationPreventionMessage, "Ok");
                }
            }

            return isNavigationLegal;
        }

        /// <summary>
        /// Asks the link's parent category how many hours remain before it opens. A positive count,
        /// for example 3, shows a message built from that count and returns false. Zero or less
        /// passes.
        /// </summary>
        protected async Task<bool> ValidateLinkForLegalTimedNavigation(Link link, InterfaceWebView wv = null)
        {
            bool isNavigationLegal = true;

            Category parent = await link?.GetParentCategoryAsync();
            int hoursUntilNavigationIsAvailable = await parent.GetHoursUntilNavigationIsAvailable();

            if (hoursUntilNavigationIsAvailable > 0)
            {
                await wv?.DisplayAlert.Invoke("Navigation Blocked", Category.GetTimedLockNavigationPreventionMessage(hoursUntilNavigationIsAvailable, "The next module is locked for", "Please try again later."), "Ok");
                return false;
            }

            return isNavigationLegal;
        }

        /// <summary>
        /// The viewed check runs first, and the timed check runs only if it passes. At most one
        /// alert is therefore shown per link.
        /// </summary>
        protected async Task<bool> ValidateLinkForLegalNavigation(Link link, InterfaceWebView wv = null)
        {
            bool isNavigationLegal = await ValidateLinkForLegalViewedNavigation(link, wv);

            if (isNavigationLegal)
            {
                isNavigationLegal = await ValidateLinkForLegalTimedNavigation(link, wv);
            }

            return isNavigationLegal;
        }

        /// <summary>
        /// Lists the files in the native external storage path whose names end in ".pdf", ignoring
        /// case, so "A.PDF" counts. A folder that isn't found gives an empty list.
        /// </summary>
        private static async Task<System.Collections.Generic.IList<IFile>> GetCachedDocuments()
        {
            var folder = await FileSystem.Current.GetFolderFromPathAsync(Resolver.Resolve<INativeOperations>().ExternalStoragePath);
            return folder == null ? new System.Collections.Generic.List<IFile>()
                : (await folder.GetFilesAsync()).Where(f => f.Name.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase)).ToList();
        }
    }
}
