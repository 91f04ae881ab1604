using Welrodex.Constants;
using Welrodex.Controls.ContentWebView;
using Welrodex.FmsCalculator.Components;
using Welrodex.FmsCalculator.Models;
using Welrodex.FmsCalculator.Pages;
using Welrodex.Helpers;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Welrodex.TeldeNor.Services;
using Welrodex.Pages;
using Welrodex.Pages.QuestionnairePages;
using Welrodex.Services.ContentDatabase;
using Welrodex.Services.GlobalDatabase;
using Welrodex.Utilities;
using Welrodex.Models.TeldeNor.Credential;
using Welrodex.Models.TeldeNor.CareerArea;
using Welrodex.Models.TeldeNor;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.TeldeNor.Interfaces;
using Page = Microsoft.Maui.Controls.Page;

namespace Welrodex.Navigation;

public interface INavigationService
{
    public Task CloseModal(Page? currentPage = null);

    public Task CloseAllModals();


    /// <summary>
    /// Navigates to the AppConfigurationDetailsPage
    /// </summary>
    /// <param name="parameters"></param>
    public void AppConfigurationDetailsNavigationHandler(AppConfiguration targetAppConfiguration,
        NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the AppConfigurationManagerPage
    /// </summary>
    public void AppConfigurationManagerPageNavigationHandler(Guid groupingId = default,
        NavigationParameter? parameters = null,
        bool autoDownloadAll = false);

    /// <summary>
    /// Navigates to the AppConfigurationSettingsPage
    /// </summary>
    /// <param name="parameters"></param>
    public void AppConfigurationSettingsPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the CourseWebViewPage if there are no questionnaires. Otherwise it navigates to the ParentLinkPage.
    /// </summary>
    /// <param name="parameters"></param>
    public Task BeginCourseNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the CommandCoinCreationPage
    /// </summary>
    /// <param name="parameters"></param>
    public void CommandCoinCreationPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the CommandCoinDetailsPage
    /// </summary>
    /// <param name="parameters"></param>
    public void CommandCoinDetailsPageNavigationHandler(CommandCoin commandCoin,
        NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the CommandCoinListView
    /// </summary>
    /// <param name="parameters"></param>
    public void CommandCoinListViewPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the CommandCoinTabbedPage
    /// </summary>
    /// <param name="parameters"></param>
    public void CommandCoinTabbedPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the Course's CompletionPage
    /// </summary>
    /// <param name="parameters"></param>
    public Task CompletionPageNavigationHandler(NavigationParameter? parameters = null);

    Task ContentTypeNavigationHandler(Content targetContent, NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the Disclaimer Page
    /// </summary>
    /// <param name="parameters"></param>
    public void DisclaimerPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the GenericInterfacePage
    /// </summary>
    public void GenericInterfacePageNavigationHandler(string pageSource, NavigationParameter? parameters = null,
        bool emcmsSource = false);

    /// <summary>
    /// Navigates to the ImagePage
    /// </summary>
    public void ImagePageNavigationHandler(string source, NavigationParameter? parameters = null,
        bool emcmsSource = false);

    /// <summary>
    /// Navigates to the InitializationPage
    /// </summary>
    public void InitializationPageNavigationHandler(AppConfiguration targetAppConfiguration,
        NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the InitializationSelectionPage
    /// </summary>
    /// <param name="parameters"></param>
    public void InitializationSelectionPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the LinkListPage
    /// </summary>
    /// <param name="linkList"></param>
    /// <param name="parameters"></param>
    public void LinkListPageNavigationHandler(List<Models.ContentDatabase.Link> linkList,
        NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the PdfPage
    /// </summary>
    public void PdfPageNavigationHandler(string documentSource, NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the PreferencesPage
    /// </summary>
    /// <param name="parameters"></param>
    public void PreferencesPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the QuestionnaireFinalizationOrResultPage
    /// </summary>
    /// <param name="attempt"></param>
    /// <param name="goToIndex"></param>
    /// <param name="reviewMode"></param>
    public void QuestionnaireAttemptNavigationHandler(QuestionnaireAttempt attempt, int goToIndex = 0,
        bool reviewMode = false);

    /// <summary>
    /// Navigates to the RssFeedPage
    /// </summary>
    public void RssFeedPageNavigationHandler(string rssFeedSource, RssFeedNavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the SystemLogPage
    /// </summary>
    /// <param name="parameters"></param>
    public void SystemLogPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the TutorialPage
    /// </summary>
    /// <param name="tutorialResourcesLocation"></param>
    /// <param name="parameters"></param>
    /// <param name="callingPage"></param>
    public void TutorialPageNavigationHandler(string? tutorialResourcesLocation = null,
        NavigationParameter? parameters = null, Page? callingPage = null);

    /// <summary>
    /// Navigates to the Settings/MocCredentialStatusEnum Destination Page for setting updates
    /// </summary>
    /// <param name="parameters"></param>
    public void VersionPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the DemoInitializationPage
    /// </summary>
    /// <param name="parameters"></param>
    public void DemoPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the Settings/Info Page for first time greetings, etc
    /// </summary>
    /// <param name="parameters"></param>
    public void EmcmsInfoPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the Settings/AppSettings Page for Dark Theme, Load Initialization Page on App Open, etc
    /// </summary>
    /// <param name="parameters"></param>
    public void AppSettingsPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the WelcomePage
    /// </summary>
    public void WelcomePageNavigationHandler();

    /// <summary>
    /// Navigates to the given destination page and closes the source page
    /// </summary>
    /// <param name="targetPath"></param>
    public void NavigateToGenericInterfacePageBase(string targetPath);

    /// <summary>
    /// Navigates to the ParentLinkPage
    /// </summary>
    /// <param name="parameters"></param>
    public Task ParentLinkNavigationHandler(Link targetLink, NavigationParameter? parameters = null);

    public Task ContentType_CommandNavigationHandler(Models.ContentDatabase.Command targetCommand, NavigationParameter? parameters = null);

    public Task AppConfigurationNavigationHandler(AppConfiguration appConfiguration,
        NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the FmsCalculatorPage
    /// </summary>
    /// <param name="parameters"></param>
    public void FmsCalculatorPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the FmsParameterTutorialPage
    /// </summary>
    /// <param name="parameters"></param>
    /// <param name="source"></param>
    public void FmsParameterTutorialPageNavigationHandler(ParameterView parameterView,
        string source,
        NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the FmsResultPage
    /// </summary>
    /// <param name="parameters"></param>
    public void FmsResultPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the HistoryGraphPage
    /// </summary>
    /// <param name="parameters"></param>
    public void HistoryGraphPageNavigationHandler(Queue<FmsCutRecord> pendingCuts,
        NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the PieChartPage
    /// </summary>
    /// <param name="parameters"></param>
    public void PieChartPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Gets the current page from the Shell
    /// </summary>
    public Page GetCurrentPage();

    /// <summary>
    /// Preparactions for navigation back to MAUI
    /// </summary>
    public Task PrepareEmcmsObjectBeforeNavigation(AppConfiguration targetAppConfiguration, bool isUpdate,
        AppConfiguration? currentAppConfiguration = null, bool preventNavigationAfterDownload = false,
        string? title = null);

    public bool UpdatePrompted { get; set; }

    /// <summary>
    /// Navigates to the MocSelectionPage
    /// </summary>
    /// <param name="parameters"></param>
    public Task MocSelectionPageNavigationHandler(NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the CareerAreaPage
    /// </summary>
    /// <param name="category"></param>
    /// <param name="type"></param>
    /// <param name="parameters"></param>
    public void CareerAreaPageNavigationHandler(CareerAreaCategory category, CareerAreaType type,
        NavigationParameter? parameters = null);

    /// <summary>
    /// Navigates to the OccupationPage
    /// </summary>
    /// <param name="credential"></param>
    /// <param name="parameters"></param>
    public void CredentialPageNavigationHandler(Credential credential, NavigationParameter? parameters = null);

    public Task OccupationNavigationHandler(Content targetContent, NavigationParameter? parameters = null);

    public Task UsmapNavigationHandler(Content targetContent);
}
