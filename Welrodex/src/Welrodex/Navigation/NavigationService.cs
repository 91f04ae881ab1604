/*
 * Central navigation for the app. Most public handlers build a page, or look up a content record
 * through an injected service, then hand the page to the private NavigationHandler.
 * NavigationHandler reads NavigationParameter and decides whether to push the page modally, make
 * it the new root, or push it onto the current stack. How it does that depends on the page held by
 * the first window and on its Detail. ContentTypeNavigationHandler is the main dispatcher: it adds
 * tutorial and owner-link data to the parameters, then switches on the content type string to a
 * per-type handler. Downloadable configurations go through PrepareEmcmsObjectBeforeNavigation for
 * the download and through AppConfigurationNavigationHandler for opening. GetCurrentPage and the
 * modal helpers all read Application.Current.Windows[0], so a window must exist before any call.
 */
using CommunityToolkit.Maui.Core;
using Welrodex.FmsCalculator.Components;
using Welrodex.FmsCalculator.Models;
using Welrodex.FmsCalculator.Pages;
using Welrodex.Interfaces;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums.TeldeNor;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Models.Generic;
using Welrodex.Models.Navigation;
using Welrodex.Models.TeldeNor.Credential;
using Welrodex.TeldeNor.Pages;
using Welrodex.TeldeNor.Services;
using Welrodex.NativeOperations;
using Welrodex.Pages;
using Welrodex.Pages.AppConfigurations;
using Welrodex.Pages.CommandCoin;
using Welrodex.Pages.Development;
using Welrodex.Pages.Flyout;
using Welrodex.Pages.Forms;
using Welrodex.Pages.LearningCourse;
using Welrodex.Pages.Links;
using Welrodex.Pages.QuestionnairePages;
using Welrodex.Pages.Templates;
using Welrodex.Pages.WebViews;
using Welrodex.Services.Generic;
using Welrodex.Utilities;
using Microsoft.Extensions.Logging;
using Plugin.Maui.AppRating;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using Welrodex.Constants;
using Welrodex.ViewModels.Flyout;
using Welrodex.ViewModels.LearningCourse;
using Welrodex.ViewModels.LoadingPages;
using System.IO;
using Command = Welrodex.Models.ContentDatabase.Command;
using Page = Microsoft.Maui.Controls.Page;

namespace Welrodex.Navigation
{
    /// <summary>
    /// Apart from UpdatePrompted, the class keeps no navigation state of its own. Every placement
    /// decision is made from the live page tree of the first window at the moment of the call, so
    /// the same instance can serve the whole app.
    /// </summary>
    public sealed class NavigationService : INavigationService
    {
        // Reference injectors
        // Services
        private IAlertService alertService;
        /// <summary>
        /// These service references are assigned only in the constructor and are then read by the
        /// content-type handlers below.
        /// </summary>
        private IAppConfigurationService appConfigurationService;
        private IAppRating appRating;
        private IAppSettingsService appSettingsService;
        private ICategoryService categoryService;
        private ICommandService commandService;
        private IConnectivityService connectivityService;
        private IContentService contentService;
        private IContentDatabaseAccessService contentDatabaseAccessService;
        private IContentLinkService contentLinkService;
        private ICourseCompletionInfoService courseCompletionInfoService;
        private ICivEquivService civEquivService;
        private ICredentialService credentialService;
        private IDocumentService documentService;
        private IEmailService emailService;
        private IFavoriteService favoriteService;
        private IFileAccessService fileAccessService;
        private IFedOccService fedOccService;
        private IFormService formService;
        private IFormInstanceService formInstanceService;
        private IImageService imageService;
        private IInterfaceService interfaceService;
        private ILinkService linkService;

        private readonly ILogger<NavigationService> logger;

        private IMocService mocService;
        private IMscService mscService;
        private INativeOperations nativeOperations;
        private IPageService pageService;
        private IPhoneService phoneService;
        private IPopupService popupService;
        private IQuestionService questionService;
        private IQuestionnaireService questionnaireService;
        private IRssFeedService rssFeedService;
        private IShareService shareService;
        private ISupportTicketService supportTicketService;
        private ITutorialService tutorialService;
        private IVideoService videoService;
        private IViewedContentService viewedContentService;
        private IUsmapService usmapService;

        // Indicates whether the initial update prompt has been shown
        public bool UpdatePrompted { get; set; }

        /// <summary>
        /// Each dependency is stored exactly as given, with no null checks. A missing registration
        /// therefore shows up only when the handler that uses that service runs.
        /// </summary>
        public NavigationService(
            IAlertService alertService,
            IAppConfigurationService appConfigurationService,
            IAppRating appRating,
            IAppSettingsService appSettingsService,
            ICategoryService categoryService,
            ICommandService commandService,
            IConnectivityService connectivityService,
            IContentService contentService,
            IContentDatabaseAccessService contentDatabaseAccessService,
            IContentLinkService contentLinkService,
            ICourseCompletionInfoService courseCompletionInfoService,
            ICivEquivService civEquivService,
            ICredentialService credentialService,
            IDocumentService documentService,
            IEmailService emailService,
            IFavoriteService favoriteService,
            IFileAccessService fileAccessService,
            IFedOccService fedOccService,
            IFormService formService,
            IFormInstanceService formInstanceService,
            IImageService imageService,
            IInterfaceService interfaceService,
            ILinkService linkService,
            ILogger<NavigationService> logger,
            IMocService mocService,
            IMscService mscService,
            INativeOperations nativeOperations,
            IPageService pageService,
            IPhoneService phoneService,
            IPopupService popupService,
            IQuestionService questionService,
            IQuestionnaireService questionnaireService,
            IRssFeedService rssFeedService,
            IShareService shareService,
            ISupportTicketService supportTicketService,
            ITutorialService tutorialService,
            IVideoService videoService,
            IViewedContentService viewedContentService,
            IUsmapService usmapService)
        {
            this.alertService = alertService;
            this.appConfigurationService = appConfigurationService;
            this.appRating = appRating;
            this.appSettingsService = appSettingsService;
            this.categoryService = categoryService;
            this.commandService = commandService;
            this.connectivityService = connectivityService;
            this.contentService = contentService;
            this.contentDatabaseAccessService = contentDatabaseAccessService;
            this.contentLinkService = contentLinkService;
            this.courseCompletionInfoService = courseCompletionInfoService;
            this.civEquivService = civEquivService;
            this.credentialService = credentialService;
            this.documentService = documentService;
            this.emailService = emailService;
            this.favoriteService = favoriteService;
            this.fileAccessService = fileAccessService;
            this.fedOccService = fedOccService;
            this.formService = formService;
            this.formInstanceService = formInstanceService;
            this.imageService = imageService;
            this.interfaceService = interfaceService;
            this.linkService = linkService;
            this.logger = logger;
            this.mocService = mocService;
            this.mscService = mscService;
            this.nativeOperations = nativeOperations;
            this.pageService = pageService;
            this.phoneService = phoneService;
            this.popupService = popupService;
            this.questionService = questionService;
            this.questionnaireService = questionnaireService;
            this.rssFeedService = rssFeedService;
            this.shareService = shareService;
            this.supportTicketService = supportTicketService;
            this.tutorialService = tutorialService;
            this.videoService = videoService;
            this.viewedContentService = viewedContentService;
            this.usmapService = usmapService;
        }

        /// <summary>
        /// Places an already built page according to one of three rules: modal, replace the root,
        /// or push onto the stack. Passing a null parameter object means an ordinary push. The
        /// navigation calls are started without being awaited, so this method returns before any
        /// transition finishes. Callers that need the new page to be showing cannot rely on it once
        /// this returns.
        /// </summary>
        private void NavigationHandler(Page page, NavigationParameter? parameters)
        {
            // Checking for null and throwing an exception if it is

            if (Application.Current == null)
            {
                // Without an application there is no window to navigate in, so the call fails here
                // instead of at the Windows[0] dereferences below.
                throw new NullReferenceException();
            }

            // Pushes a page onto the navigation stack
            // Page + NavigationParameters

            Page currentPage = GetCurrentPage();

            // The modal check comes first. A parameter object with both ModalPage and PushToRoot
            // set is therefore shown modally, and the root stack is left untouched.
            if (parameters != null && parameters.ModalPage)
            {
                // Every page except TutorialPage is wrapped in ModalPageBase before being pushed
                // as a modal.
                logger.LogInformation("Pushing {page} to the modal navigation stack", page);

                // Check if the page is a TutorialPage and if it is then pushed it as is. Modal stacks don't auto create a new Modal navigation stack
                // where the TutorialPage would need its own
                currentPage.Navigation.PushModalAsync(page is TutorialPage ? page : new ModalPageBase(page));
            }
            else if (parameters != null && parameters.PushToRoot)
            {
                // PushToRoot replaces the visible stack with the page instead of adding to it, so
                // the back button cannot return to what was showing before.
                logger.LogInformation("Setting {page} as root of the navigation stack", page);

                // Only the first window is considered. If several windows exist, navigation always
                // happens in the one at index 0.
                if (Application.Current.Windows[0].Page is FlyoutPageBase flyoutPageBase)
                {
                    // The type of the flyout Detail decides how the root is replaced. A Detail of
                    // any other type matches neither case: nothing is navigated, and only the
                    // flyout menu is closed below.
                    switch (flyoutPageBase.Detail)
                    {
                        case NavigationPage:
                        {
                            // A new NavigationPage discards the whole previous detail stack at
                            // once, instead of popping its pages one by one.
                            flyoutPageBase.Detail = new NavigationPage(page);
                            break;
                        }

                        // The course tabbed page holds a NavigationPage per tab. Replacing the
                        // flyout Detail would drop the tabs, so the page becomes the new root of
                        // the course tab's own stack instead.
                        case Pages.LearningCourse.CourseTabbedPage mainTabbedPage:
                        {
                            // Since the login flow has the course main tabbed page as the Detail, we need to use the FlyoutPage.Detail.
                            // However, this is a issue for returning back to the course childs. This if statement fixes that issue.

                            if (mainTabbedPage.BindingContext is CourseTabbedPageViewModel viewModel)
                            {
                                // Selecting the course tab first makes the insert below target
                                // that tab's stack, not whichever tab the user last had selected.
                                mainTabbedPage.CurrentPage = viewModel.CoursePage;
                            }

                            if (mainTabbedPage.CurrentPage is NavigationPage currentStackPage)
                            {
                                // Inserting before index 0 and then popping to root without
                                // animation leaves the new page as the only entry. Example: a
                                // stack A, B becomes P, A, B after the insert, and PopToRootAsync
                                // leaves just P.
                                currentStackPage.Navigation.InsertPageBefore(page, currentStackPage.Navigation.NavigationStack[0]);
                                currentStackPage.PopToRootAsync(false);
                                // The new root has nothing beneath it, so the back button is
                                // hidden. The navigation bar stays visible so the page still shows
                                // its title.
                                NavigationPage.SetHasBackButton(page, false);
                                NavigationPage.SetHasNavigationBar(page, true);
                            }

                            break;
                        }
                    }

                    // Closing the flyout menu lets the new page show when the navigation was
                    // started from the menu.
                    flyoutPageBase.IsPresented = false;
                }
                else
                {
                    // When the window has no flyout shell yet, a new FlyoutPageBase wrapping a
                    // NavigationPage becomes the window root, so the menu is available from then
                    // on.
                    Application.Current.Windows[0].Page = new FlyoutPageBase(new NavigationPage(page));
                }
            }
            else
            {
                // An ordinary push. The same Detail cases apply as above, except that a
                // NavigationPage detail receives the page on top of its existing stack.
                logger.LogInformation("Pushing {page} to the navigation stack", page);

                if (Application.Current.Windows[0].Page is FlyoutPageBase flyoutPageBase)
                {
                    switch (flyoutPageBase.Detail)
                    {
                        case NavigationPage:
                        {
                            // For a NavigationPage detail, currentPage is that stack's top page as
                            // returned by GetCurrentPage. Pushing through its Navigation therefore
                            // adds to the same stack.
                            currentPage.Navigation.PushAsync(page);
                            break;
                        }

                        // Inside the course tabs, even an ordinary push replaces the course tab's
                        // root, exactly as the PushToRoot branch does. Course content never
                        // accumulates a back stack inside that tab.
                        case Pages.LearningCourse.CourseTabbedPage mainTabbedPage:
                        {
                            // Since the login flow has the course main tabbed page as the Detail, we need to use the FlyoutPage.Detail.
                            // However, this is a issue for returning back to the course childs. This if statement fixes that issue.

                            if (mainTabbedPage.BindingContext is CourseTabbedPageViewModel viewModel)
                            {
                                mainTabbedPage.CurrentPage = viewModel.CoursePage;
                            }

                            if (mainTabbedPage.CurrentPage is NavigationPage currentStackPage)
                            {
                                currentStackPage.Navigation.InsertPageBefore(page, currentStackPage.Navigation.NavigationStack[0]);
                                currentStackPage.PopToRootAsync(false);
                                NavigationPage.SetHasBackButton(page, false);
                                NavigationPage.SetHasNavigationBar(page, true);
                            }

                            break;
                        }
                    }

                    // The menu is closed whichever Detail case matched, including when none did.
                    flyoutPageBase.IsPresented = false;
                }
                else
                {
                    // Without a flyout shell, this branch sets a bare NavigationPage as the window
                    // root, so no menu exists. The PushToRoot branch instead wraps the page in
                    // FlyoutPageBase.
                    Application.Current.Windows[0].Page = new NavigationPage(page);
                }
            }
        }
        
        /// <summary>
        /// Dismisses the top layer of navigation, in this order of precedence: the modal of an
        /// explicitly given page; any modal over the current page; a pushed page in a flyout detail
        /// stack; a form in a FormFlyoutPage. When there is nothing to pop, the help page replaces
        /// the root.
        /// </summary>
        public async Task CloseModal(Page? currentPage = null)
        {
            // Check if a specific page was provided and close it
            if (currentPage != null)
            {
                // With a page supplied, that page's modal stack is popped without checking that it
                // holds anything, and none of the fallbacks below run.
                await currentPage.Navigation.PopModalAsync();
                return;
            }

            // The modal stack is read from the page GetCurrentPage returns, so only modals
            // reachable through that page are considered.
            var currentPageGet = GetCurrentPage();

            // Handle modal stack first, if present
            if (currentPageGet.Navigation.ModalStack.Count > 0)
            {
                await currentPageGet.Navigation.PopModalAsync();
            }
            else
            {
                // Get the current Main Page
                if (Application.Current?.Windows[0].Page is FlyoutPageBase flyoutPage)
                {
                    // A FlyoutPageBase whose Detail is not a NavigationPage, such as the course
                    // tabbed page, is left unchanged, and no help-page fallback runs for it.
                    if (flyoutPage.Detail is NavigationPage navigationPage)
                    {
                        // Close the current page from the navigation stack if it exists
                        if (navigationPage.Navigation.NavigationStack.Count > 1)
                        {
                            // A count above one means a page sits over the root, so popping leaves
                            // the root in place. At a count of one, popping would remove the root,
                            // so the help page takes its place instead.
                            await navigationPage.Navigation.PopAsync();
                        }
                        else
                        {
                            // Navigate to the Help page if the stack is empty
                            var parameters = new NavigationParameter
                            {
                                ContentPageTitle = appSettingsService.HelpPageTitle,
                                PushToRoot = true
                            };
                            // PushToRoot makes the help page replace the detail stack instead of
                            // sitting on top of the last remaining page.
                            GenericInterfacePageNavigationHandler(appSettingsService.HelpPageLocation, parameters);
                        }
                    }
                }
                // Handle forms using FormFlyoutPage
                else if (Application.Current?.Windows[0].Page is FormFlyoutPage formFlyoutPage)
                {
                    // A form shown in a FormFlyoutPage is closed through the modal stack of
                    // whichever page hosts it: the NavigationPage's current page, or the FormPage
                    // itself.
                    switch (formFlyoutPage.Detail)
                    {
                        case NavigationPage formNavigationPage:
                            await formNavigationPage.CurrentPage.Navigation.PopModalAsync();
                            break;
                        case FormPage currentFormPage:
                            await currentFormPage.Navigation.PopModalAsync();
                            break;
                        default:
                            var parameters = new NavigationParameter
                            {
                                ContentPageTitle = appSettingsService.HelpPageTitle,
                                PushToRoot = true
                            };
                            GenericInterfacePageNavigationHandler(appSettingsService.HelpPageLocation, parameters);
                            break;
                    }
                }
                else
                {
                    // Default fallback to Help page if nothing else is open
                    var parameters = new NavigationParameter
                    {
                        ContentPageTitle = appSettingsService.HelpPageTitle,
                        PushToRoot = true
                    };
                    // Any other window root, such as a bare NavigationPage with no modals, also
                    // ends at the help page shown as the root.
                    GenericInterfacePageNavigationHandler(appSettingsService.HelpPageLocation, parameters);
                }
            }
        }
        
        /// <summary>
        /// Pops every modal over the current page. The count is taken once, before the loop, so
        /// popping does not shrink the loop bound. Only the last pop is animated: with three
        /// modals, the first two disappear instantly and the third animates out.
        /// </summary>
        public async Task CloseAllModals()
        {
            var targetPage = GetCurrentPage();
            var modalStackCount = targetPage.Navigation.ModalStack.Count;

            for (int i = 0; i < modalStackCount; i++)
            {
                var animated = i == modalStackCount - 1;
                await targetPage.Navigation.PopModalAsync(animated);
            }
        }

        /// <summary>
        /// Resolves the page the user sees. That is the top of the flyout detail stack, the Detail
        /// of a nested FormFlyoutPage, the top of a bare NavigationPage root, or else the window
        /// root itself. Every path throws NullReferenceException instead of returning null, so
        /// callers can use the result directly.
        /// </summary>
        public Page GetCurrentPage()
        {
            if (Application.Current == null)
            {
                throw new NullReferenceException();
            }

            if (Application.Current.Windows[0].Page is FlyoutPageBase flyoutPageBase)
            {
                // A Detail of any other type, such as the course tabbed page, leaves this switch
                // and falls through to returning the FlyoutPageBase itself.
                switch (flyoutPageBase.Detail)
                {
                    case NavigationPage detailNavigationPage:
                        return detailNavigationPage.CurrentPage ?? throw new NullReferenceException();
                    case FormFlyoutPage formFlyoutPage:
                        return formFlyoutPage.Detail ?? throw new NullReferenceException();
                }
            }
            else if (Application.Current.Windows[0].Page is NavigationPage navigationPage)
            {
                return navigationPage.CurrentPage ?? throw new NullReferenceException();
            }

            return Application.Current.Windows[0].Page ?? throw new NullReferenceException();
        }

        public void AppConfigurationDetailsNavigationHandler(AppConfiguration targetAppConfiguration,
            NavigationParameter? parameters = null)
        {
            // As in most handlers below, the parameters go both to the page constructor, for its
            // own display settings, and to NavigationHandler, which decides placement.
            var appConfigurationDetailPage = new AppConfigurationDetailPage(targetAppConfiguration, parameters);

            NavigationHandler(appConfigurationDetailPage, parameters);
        }

        public void AppConfigurationManagerPageNavigationHandler(Guid groupingId, NavigationParameter? parameters = null, bool autoDownloadAll = false)
        {
            var appConfigurationManagerPage = new AppConfigurationManagerPage(groupingId, parameters);

            // autoDownloadAll can only switch the flag on. Passing false leaves the page's own
            // default in place.
            if (autoDownloadAll)
            {
                appConfigurationManagerPage.AutoDownloadAll = true;
            }

            NavigationHandler(appConfigurationManagerPage, parameters);
        }

        public void AppConfigurationSettingsPageNavigationHandler(NavigationParameter? parameters = null)
        {
            var appConfigurationSettingsPage = new AppConfigurationSettingsPage(parameters);

            NavigationHandler(appConfigurationSettingsPage, parameters);
        }

        public void CommandCoinCreationPageNavigationHandler(NavigationParameter? parameters = null)
        {
            // A null parameter set defaults to a modal. A caller-supplied set is used as given, so
            // its ModalPage value decides placement.
            parameters ??= new NavigationParameter() { ModalPage = true };

            // The same page type serves both creation and viewing. Here it receives null where the
            // details handler below passes an existing coin.
            var commandCoinCreationPage = new Pages.CommandCoin.CommandCoinDetailsPage(null, parameters);

            NavigationHandler(commandCoinCreationPage, parameters);
        }

        public void CommandCoinDetailsPageNavigationHandler(CommandCoin commandCoin, NavigationParameter? parameters = null)
        {
            parameters ??= new NavigationParameter() { ModalPage = true };

            var commandCoinDetailsPage = new Pages.CommandCoin.CommandCoinDetailsPage(commandCoin, parameters);

            NavigationHandler(commandCoinDetailsPage, parameters);
        }

        public void CommandCoinListViewPageNavigationHandler(NavigationParameter? parameters = null)
        {
        }

        public void CommandCoinTabbedPageNavigationHandler(NavigationParameter? parameters = null)
        {
            // Follows the same rule as the other command coin handlers: modal by default, with
            // caller parameters taking precedence.
            parameters ??= new NavigationParameter() { ModalPage = true };

            var commandCoinTabbedPage = new CommandCoinTabbedPage(parameters);

            NavigationHandler(commandCoinTabbedPage, parameters);
        }

        /// <summary>
        /// Content Controller, simplifies the handling content and its calls elsewhere in the codebase.
        /// </summary>
        /// <param name="targetContent">The content object we are navigating to.</param>
        /// <param name="parameters">The parameters object that holds various parameters.</param>
        /// <returns></returns>
        public async Task ContentTypeNavigationHandler(Content targetContent, NavigationParameter? parameters = null)
        {
            // The empty default title lets downstream handlers, such as the RSS handler, detect a
            // missing title and supply their own.
            parameters ??= new NavigationParameter { ContentPageTitle = string.Empty };

            // The tutorial lookup runs for every content type. When a tutorial exists, its folder
            // path travels on the parameters so the opened page can offer it.
            var contentTutorial = await tutorialService.GetTutorialForContentAsync(targetContent);
            if (contentTutorial != null)
            {
                parameters.ContentTutorialLocation = contentTutorial.TutorialResourceFolderPath;
            }

            // The owning link drives two things: whether course navigation controls are hidden,
            // and the active learning course pointer update at the end of this method. When the
            // link lookup yields null, the controls stay visible and the pointer is not updated.
            var parentLinkOfContentId = await contentLinkService.GetLinkIdByContentIdAsync(targetContent.ContentId);

            parameters.OwnerLink = await linkService.GetLinkAsync(parentLinkOfContentId);

            parameters.HideCourseNavigation = parameters.OwnerLink?.LinkHideNavigationControls ?? false;

            // Dispatch uses exact, case-sensitive strings. An unknown type matches no case, opens
            // nothing, and still reaches the pointer update below.
            switch (targetContent.ContentType)
            {
                case "COMMAND":

                    var command = await commandService.GetCommandByIdAsync(targetContent.TargetId);
                    // A missing command record ends this case quietly, with no alert.
                    if (command is null) break;

                    await ContentType_CommandNavigationHandler(command, parameters);

                    break;

                case "DOCUMENT":

                    await ContentType_DocumentNavigationHandler(targetContent, parameters);
                    break;

                case "EMAIL":
                {
                    var email = await emailService.GetByIdAsync(targetContent.TargetId);
                    // Only the address is required. The subject and body fall back to empty
                    // strings.
                    if (email?.EmailAddress == null) break;

                    // The email is composed through the share service, so no page is pushed and
                    // the navigation stacks are unchanged.
                    await shareService.ComposeEmailAsync([email.EmailAddress], email.EmailSubject ?? string.Empty, email.EmailBody ?? string.Empty);

                    break;
                }

                case "FORM":

                    // Forms are always shown modally; this overrides whatever ModalPage value the
                    // caller passed.
                    parameters.ModalPage = true;

                    await ContentType_FormNavigationHandler(targetContent, parameters);
                    break;

                case "IMAGE":

                    var image = await imageService.GetImageAsync(targetContent.TargetId);

                    // Unlike the command and email cases, a missing image record or a blank source
                    // throws, and the exception reaches the caller.
                    if (image is null || string.IsNullOrWhiteSpace(image.ImageSource))
                        throw new NullReferenceException();

                    ImagePageNavigationHandler(image.ImageSource, parameters);

                    break;

                case "INTERFACE":
                {
                    // An interface record points at a configuration file. The configuration is
                    // opened if it is present and current; otherwise free space is checked, and
                    // the configuration is either activated from its folder or downloaded.
                    var configInterface = await interfaceService.GetCourseAsync(targetContent.TargetId);
                    if (configInterface is null) break;

                    if (configInterface.InterfaceSource is not null)
                    {
                        // Convert to file key
                        var fileKey = UrlToS3KeyUtility.UrlToS3Key(configInterface.InterfaceSource);

                        // The configuration is looked up by the key derived from the source URL.
                        // Without a match there is nothing to open or download, so the user gets
                        // an alert.
                        var appConfiguration = await appConfigurationService.GetByFileKeyAsync(fileKey);

                        if (appConfiguration == null)
                        {
                            await MainThread.InvokeOnMainThreadAsync(async () =>
                            {
                                await alertService.DisplayAlert("Error", "Unable to locate the requested content.", "OK");
                            });

                            // This return, like the others in this case, skips the course pointer
                            // update at the end of the method.
                            return;
                        }

                        // The file key is resolved under the storage location. The existence test
                        // accepts either the file itself or a directory whose path is the file's
                        // path without its extension.
                        var targetSource = fileAccessService.CombinePaths(fileAccessService.StorageLocation, appConfiguration.FileKey);
                        
                        // Local content is used only when no server update is pending. With an
                        // update pending, the download path below runs even though a copy already
                        // exists.
                        if ((fileAccessService.FileExists(targetSource) || fileAccessService.DirectoryExists(fileAccessService.GetFilePathWithoutExtension(targetSource))) && appConfiguration.ServerUpdateAvailable == false)
                        {
                            parameters.ContentPageTitle = appConfiguration.DisplayTitle;

                             await MainThread.InvokeOnMainThreadAsync(async () =>
                             {
                                 // AppConfigurationNavigationHandler may replace the window root,
                                 // so it is run on the main thread.
                                 await AppConfigurationNavigationHandler(appConfiguration, parameters);
                             });

                            return;
                        }
                        else
                        {
                            // Free space is compared with the configuration size before any
                            // download. The alert converts both values to megabytes with one
                            // decimal place: 52428800 gives 52428800 / 1048576 = 50.0 MB.
                            var availableSpace = nativeOperations.GetAvailableStorageSpace();

                            if (availableSpace < appConfiguration.Size)
                            {
                                await MainThread.InvokeOnMainThreadAsync(async () =>
                                {
                                    await alertService.DisplayAlert("Insufficient Storage",
                                        $"This configuration requires {(appConfiguration.Size / (1024.0 * 1024)):F1} MB but only {(availableSpace / (1024.0 * 1024)):F1} MB is available.\n\nPlease free up space and try again.", "OK");
                                });

                                return;
                            }
                            
                            // The download location is the file key without its extension, under
                            // storage.
                            var downloadLocation = fileAccessService.CombinePaths(fileAccessService.StorageLocation, fileAccessService.GetFilePathWithoutExtension(appConfiguration.FileKey));

                            // When that directory exists and no update is pending, the
                            // configuration is made active. The content database is shut down, the
                            // configuration is set, and the window root is replaced, with no
                            // download.
                            if (fileAccessService.DirectoryExists(downloadLocation) && appConfiguration.ServerUpdateAvailable == false)
                            {
                                await contentDatabaseAccessService.CleanupAndShutdownAsync();
                                
                                appConfigurationService.Set(appConfiguration);
                                
                                MainThread.BeginInvokeOnMainThread(() =>
                                {
                                    if (Application.Current != null)
                                    {
                                        // The new FlyoutPageBase is built with null arguments and
                                        // replaces the whole page tree, discarding any open
                                        // stacks.
                                        Application.Current.Windows[0].Page = new FlyoutPageBase(null, null);
                                    }
                                });

                                return;
                            }
                            else
                            {
                                await MainThread.InvokeOnMainThreadAsync(async () =>
                                {
                                    // In every other case the configuration is downloaded. The
                                    // update flag is passed as false, even when a pending server
                                    // update is what led here.
                                    await PrepareEmcmsObjectBeforeNavigation(appConfiguration, false);
                                });
                            }
                        }
                    }
                    
                    break;
                }
                
                case "PHONE":

                    var phone = await phoneService.GetPhoneByIdAsync(targetContent.TargetId);

                    if (phone?.PhoneNumber == null)
                        break;

                    // Dialling is handed to the share service. A record with no number ends the
                    // case without any feedback to the user.
                    shareService.DialPhoneNumber(phone.PhoneNumber);

                    break;
                
                case "PAGE":

                    await ContentType_PageNavigationHandler(targetContent, parameters);
                    break;

                case "QUESTION":

                    await ContentType_QuestionPageNavigationHandler(targetContent, parameters);
                    break;

                case "QUESTIONNAIRE":

                    await ContentType_QuestionnairePageNavigationHandler(targetContent, parameters);
                    break;

                case "RSSFEED":

                    await ContentType_RssFeedNavigationHandler(targetContent, parameters);
                    break;

                case "VIDEO":
                    
                    await ContentType_VideoNavigationHandler(targetContent, parameters);
                    break;
                
                case "CREDENTIAL":
                    
                    await ContentType_CredentialNavigationHandler(targetContent, parameters);
                    break;
                
                case "MOC":
                {
                    await MocNavigationHandler(targetContent, parameters);

                    break;
                }

                // The three occupation kinds share one handler, which switches on the same type
                // string again to pick the page or browser target.
                case "CIVEQUIV":
                case "MSC":
                case "FEDOCC":
                {
                    await OccupationNavigationHandler(targetContent, parameters);
                    
                    break;
                }
                
                case "USMAP":
                    // The parameters are not passed on, because this case only opens a browser.
                    await UsmapNavigationHandler(targetContent);
                    break;
            }

            // Only course apps move the active learning pointer. The pointer moves only for
            // content whose ContentBlockViewedTracking is false and that has an owning link; it is
            // set to that link.
            if (appSettingsService.AppType == ApplicationSetting.ApplicationType.Course 
                && parameters.OwnerLink != null 
                && targetContent.ContentBlockViewedTracking == false)
            {
                await linkService.UpdateActiveLearningCoursePointer(parameters.OwnerLink);
            }
        }

        /// <summary>
        /// Opens a form in one of two ways. Normally it is a new modal FormFlyoutPage. When a
        /// FormFlyoutPage is already the window root, the form becomes the new root of that page's
        /// detail stack, so one form replaces another instead of stacking another modal on top.
        /// </summary>
        private async Task ContentType_FormNavigationHandler(Content targetContent, NavigationParameter parameters)
        {
            var form = await formService.GetFormByIdAsync(targetContent.TargetId);
            if (form == null)
            {
                // A missing form shows an alert and returns. Unlike the other content handlers,
                // this one does not throw.
                await alertService.DisplayAlert("Error", "Form not found.", "OK");
                return;
            }

            // The form instance is fetched with the content's target id, the same id used to fetch
            // the form itself.
            var formInstance = await formInstanceService.GetFormInstanceByIdAsync(targetContent.TargetId);

            // The if statements below should never be null due to parent if statements. The errors are for nullability reference types.

            // For future developers, this is checking if the current page is a FormFlyoutPage. If it is, it will insert the FormPage above the FormFlyoutPage.
            // The usage is for when a form is navigating to another form. To not have the new form be a modal over the old form.

            // It wont work for the old NavigationPages or MainTabbedPage.

            // Check if the current page is not a FormFlyoutPage
            if (Application.Current != null && Application.Current.Windows[0].Page is not FormFlyoutPage)
            {
                // The modal is pushed through the window root's Navigation, not through
                // GetCurrentPage, so it sits above the whole shell.
                if (Application.Current != null && Application.Current.Windows[0].Page.Navigation != null)
                    await Application.Current.Windows[0].Page.Navigation.PushModalAsync(new FormFlyoutPage(form,
                        formInstance));
            }
            else if (Application.Current != null && Application.Current.Windows[0].Page is FormFlyoutPage formFlyoutPage)
            {
                // A FormFlyoutPage whose Detail is not a NavigationPage receives nothing, and the
                // form is not opened.
                if (formFlyoutPage.Detail is NavigationPage currentStackPage)
                {
                    var formPage = new FormPage(form, formInstance, null, false, parameters);

                    // Inserting before the root and then popping to root leaves the new FormPage
                    // as the only page, the same technique NavigationHandler uses inside the
                    // course tabs.
                    currentStackPage.Navigation.InsertPageBefore(formPage, currentStackPage.Navigation.NavigationStack[0]);

                    await currentStackPage.PopToRootAsync(false);    
                }
            }
        }

        public void DisclaimerPageNavigationHandler(NavigationParameter? parameters = null)
        {
            var disclaimerPage = new DisclaimerPage(parameters);

            NavigationHandler(disclaimerPage, parameters);
        }

        /// <summary>
        /// Handle a page based on a generic content page source.
        /// It takes the target location and loads into the standard content page view.
        /// Target location is most likely an emcms: link.
        /// </summary>
        /// <param name="pageSource"></param>
        /// <param name="parameters"></param>
        /// <param name="emcmsSource"></param>
        public void GenericInterfacePageNavigationHandler(string pageSource, NavigationParameter? parameters = null, bool emcmsSource = false)
        {
            // Used by the help-page fallbacks, the privacy policy command and HTML configurations.
            // The emcmsSource flag is passed to the page unchanged.
            var genericInterfacePageBase = new GenericInterfacePage(pageSource, parameters, emcmsSource);

            NavigationHandler(genericInterfacePageBase, parameters);
        }

        public void ImagePageNavigationHandler(string imageSource, NavigationParameter? parameters = null, bool emcmsSource = false)
        {
            // Remove leading slashes
            imageSource = imageSource.TrimStart('/');

            // Leading slashes were stripped first, so CombinePaths treats the source as relative
            // to the current configuration's assets. For example, '/img/a.png' is joined to the
            // assets location as 'img/a.png'.
            var targetUri = fileAccessService.CombinePaths(
                fileAccessService.CurrentConfigAssetsLocation, 
                imageSource);

            // In course apps, an image opened with no parameters at all defaults to a modal titled
            // 'Tap to Zoom'. Caller-supplied parameters are never altered here.
            if (appSettingsService.AppType == ApplicationSetting.ApplicationType.Course && parameters == null)
            {
                parameters = new NavigationParameter
                {
                    ModalPage = true,
                    ContentPageTitle = "Tap to Zoom"
                };
            }

            // When emcmsSource is set, the trimmed source is used as the path itself instead of
            // being joined to the assets location.
            var imagePage = new ImagePage(emcmsSource ? imageSource : targetUri, parameters);

            NavigationHandler(imagePage, parameters);
        }

        public void InitializationPageNavigationHandler(AppConfiguration targetAppConfiguration,
            NavigationParameter? parameters = null)
        {
            var initializationPage = new InitializationPage(targetAppConfiguration, parameters);

            NavigationHandler(initializationPage, parameters);
        }

        public void InitializationSelectionPageNavigationHandler(NavigationParameter? parameters = null)
        {
            var initializationSelectionPage = new InitializationSelectionPage(parameters);

            NavigationHandler(initializationSelectionPage, parameters);
        }

        public void LinkListPageNavigationHandler(List<Link> linkList, NavigationParameter? parameters = null)
        {
            // The false flag separates a plain link list from the favourites view, which uses the
            // same page type with true.
            var linkListPage = new LinkListPage(linkList, false, parameters);

            NavigationHandler(linkListPage, parameters);
        }

        private void FavoritesPageNavigationHandler(List<Link> linkList, NavigationParameter? parameters = null)
        {
            // Only the LoadFavorites command calls this, after resolving each favourite to a link.
            var favoritesPage = new LinkListPage(linkList, true, parameters);
            
            NavigationHandler(favoritesPage, parameters);
        }

        /// <summary>
        /// Despite its name, this pushes no page: it hands the file to an external application
        /// through the share service. A missing file shows an alert that is not awaited, and the
        /// method returns.
        /// </summary>
        public void PdfPageNavigationHandler(string documentSource, NavigationParameter? parameters = null)
        {
            if (!fileAccessService.FileExists(documentSource))
            {
                alertService.DisplayAlert("Error", "File not found", "OK");
                return;
            }

            // The null-coalescing operator replaces only a null title. An empty caller title is
            // passed through as empty instead of falling back to the file name.
            var headerTitle = parameters?.ContentPageTitle ?? fileAccessService.GetFileName(documentSource);
            
            // Try to load in the native open file tool
            shareService.OpenWithThirdPartyApplication(documentSource, headerTitle);
        }

        public void PreferencesPageNavigationHandler(NavigationParameter? parameters = null)
        {
            var preferencesPage = new PreferencesPage(parameters);

            NavigationHandler(preferencesPage, parameters);
        }

        public void QuestionnaireAttemptNavigationHandler(QuestionnaireAttempt attempt, int goToIndex = 0, bool reviewMode = false)
        {
            var getCurrentPage = GetCurrentPage();
            
            // Questionnaire attempts always open as a modal NavigationPage over the current page,
            // bypassing NavigationHandler, so the questions get a stack of their own. goToIndex
            // and reviewMode go straight to the page.
            getCurrentPage.Navigation.PushModalAsync(new NavigationPage(
                new QuestionnaireQuestionsPage(attempt, goToIndex, reviewMode)));
        }

        public void RssFeedPageNavigationHandler(string rssFeedSource, RssFeedNavigationParameter? parameters = null)
        {
            var rssFeedPage = new RssFeedPage(rssFeedSource, parameters);

            // RssFeedNavigationParameter is accepted here as the parameter type that
            // NavigationHandler takes.
            NavigationHandler(rssFeedPage, parameters);
        }

        public void SystemLogPageNavigationHandler(NavigationParameter? parameters = null)
        {
            var systemLogPage = new SystemLogPage(parameters);

            NavigationHandler(systemLogPage, parameters);
        }

        public void TutorialPageNavigationHandler(string? tutorialResourcesLocation = null, NavigationParameter? parameters = null, Page? callingPage = null)
        {
            // A null location falls back to the app-wide tutorial folder from settings.
            tutorialResourcesLocation ??= appSettingsService.TutorialResourcesLocation;
            parameters ??= new NavigationParameter { ModalPage = true };

            // Tutorials are always modal: the flag is forced on caller-supplied parameters too.
            parameters.ModalPage = true;

            // The location is trimmed of slashes at both ends for the existence check, but the
            // page receives the untrimmed location.
            var targetUri =
                fileAccessService.CombinePaths(fileAccessService.Assets, tutorialResourcesLocation.Trim('/'));

            // A missing folder under the app assets means no tutorials are bundled. The user sees
            // an alert that is not awaited, and no page opens.
            if (fileAccessService.DirectoryExists(targetUri) == false)
            {
                alertService.DisplayAlert("Unavailable", "Tutorials have not been included in this app.", "OK");
                return;
            }

            // NavigationHandler's type check pushes TutorialPage as a modal without the
            // ModalPageBase wrapper.
            var tutorialPage = new TutorialPage(tutorialResourcesLocation, parameters, callingPage);
            NavigationHandler(tutorialPage, parameters);
        }

        public void VersionPageNavigationHandler(NavigationParameter? parameters = null)
        {
            var versionPage = new VersionPage(parameters);
            
            NavigationHandler(versionPage, parameters);
        }

        /// <summary>
        /// Resolves a video to a file path and pushes the video page. A downloadable video that is
        /// not yet on disk is downloaded first, and the page opens only if the file exists
        /// afterwards. Failures are logged and shown in an alert, not rethrown.
        /// </summary>
        private async Task VideoPageNavigationHandler(Video video, NavigationParameter? parameters = null)
        {
            try
            {
                // A null video or a null source is turned into an exception, so the catch block
                // below reports it to the user.
                if (video?.VideoSource == null)
                {
                    throw new InvalidOperationException();
                }
                
                var source = video.VideoSource;

                // Convert to file key
                if (source.StartsWith("emcms://"))
                {
                    source = UrlToS3KeyUtility.UrlToS3Key(source);
                }

                // AppConfigurationDownload chooses the base folder: downloaded configurations are
                // looked up under storage, and bundled videos under the current configuration's
                // assets.
                source = video.AppConfigurationDownload ? fileAccessService.CombinePaths(fileAccessService.StorageLocation, source) : fileAccessService.CombinePaths(fileAccessService.CurrentConfigAssetsLocation, source);
                
                if (video.AppConfigurationDownload && fileAccessService.FileExists(source) == false)
                {
                    // Convert to file key
                    var fileKey = UrlToS3KeyUtility.UrlToS3Key(video.VideoSource);

                    // Locates potential existing configuration for file key
                    var appConfiguration = await appConfigurationService.GetByFileKeyAsync(fileKey);
                    
                    // The download is requested with navigation after download suppressed, so this
                    // method pushes the page itself once the file is present. The configuration
                    // key is recomputed from the original source, not from the combined path.
                    await PrepareEmcmsObjectBeforeNavigation(appConfiguration, false, null, true, video.VideoTitle ?? appConfiguration.DisplayTitle);
                    
                    // If the user declined, was offline, or the download failed, the file is still
                    // missing and nothing opens.
                    if (fileAccessService.FileExists(source) == false)
                    {
                        return;
                    }
                }

                var videoPage = new VideoPage(video, parameters);
                NavigationHandler(videoPage, parameters);
            }
            catch (Exception e)
            {
                logger.LogError("Exception: {message}", e.Message);
                
                // Debug builds show the exception message. Release builds show a fixed message
                // instead.
                var errorMessage = BuildConditions.DebugBuild
                    ? e.Message // Detailed message for Debug
                    : "There was an error loading the video."; // Generic message for Release

                await alertService.DisplayAlert("Error", errorMessage, "OK");
            }
        }

        public void WelcomePageNavigationHandler()
        {
            // Same parameters as the help-page fallbacks in CloseModal, so the help page replaces
            // the root stack.
            var parameters = new NavigationParameter
            {
                ContentPageTitle = appSettingsService.HelpPageTitle,
                PushToRoot = true
            };
            
            var initialPageBase = new GenericInterfacePage(appSettingsService.HelpPageLocation, parameters);

            NavigationHandler(initialPageBase, parameters);
        }

        public void DemoPageNavigationHandler(NavigationParameter? parameters = null)
        {
            // The default and the assignment that follows together force modal display, whether or
            // not the caller supplied parameters. The two handlers below do the same.
            parameters ??= new NavigationParameter { ModalPage = true };
            parameters.ModalPage = true;
            
            var demoPage = new DemoPage(parameters);

            NavigationHandler(demoPage, parameters);
        }

        public void EmcmsInfoPageNavigationHandler(NavigationParameter? parameters = null)
        {
            parameters ??= new NavigationParameter { ModalPage = true };
            parameters.ModalPage = true;
            
            // The info page shows the configuration that was last booted, read synchronously from
            // the configuration service.
            var targetAppConfiguration = appConfigurationService.GetLastBootedAppConfiguration();

            var emcmsInfoPage = new EmcmsInfoPage(targetAppConfiguration, parameters);

            NavigationHandler(emcmsInfoPage, parameters);
        }

        public void AppSettingsPageNavigationHandler(NavigationParameter? parameters = null)
        {
            parameters ??= new NavigationParameter { ModalPage = true };
            parameters.ModalPage = true;

            // The settings page takes no parameters, so they are used only for placement.
            var appSettingsPage = new AppSettingsPage();

            NavigationHandler(appSettingsPage, parameters);
        }

        public async Task ParentLinkNavigationHandler(Link targetLink, NavigationParameter? parameters = null)
        {
            // A null result opens nothing. An empty list still opens an empty list page.
            List<Link>? childLinks = await linkService.GetLinksByParentIdAsync(targetLink.LinkId);

            if (childLinks != null)
            {
                LinkListPageNavigationHandler(childLinks, parameters);
            }
        }

        /// <summary>
        /// Unlike GenericInterfacePageNavigationHandler, this always rebuilds the flyout shell
        /// around the page, discarding every existing stack. It logs failures instead of throwing
        /// them.
        /// </summary>
        public void NavigateToGenericInterfacePageBase(string targetPath)
        {
            try
            {
                // Ensure that the Application or Page isn't null before attempting navigation
                if (Application.Current == null || Application.Current.Windows[0].Page == null)
                {
                    // This exception is caught just below and only logged, so callers never see
                    // it.
                    throw new NullReferenceException("Application or Window Page is null.");
                }

                // Create a new instance of GenericInterfacePageBase with the target path
                var pageBase = new GenericInterfacePage(targetPath, new NavigationParameter { ContentPageTitle = appSettingsService.HelpPageTitle });

                // Navigate to the new page
                var navigationPage = new NavigationPage(pageBase);

                Application.Current.Windows[0].Page = new FlyoutPageBase(navigationPage);

                logger.LogInformation("Navigated to {Page} and reset the navigation stack.", pageBase);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error navigating to the GenericInterfacePageBase with targetPath: {targetPath}", targetPath);
            }
        }

        // Nuance - The CommandCoin navigation is handled here instead of its content test (NavigationHandler)
        public async Task ContentType_CommandNavigationHandler(Command targetCommand, NavigationParameter? parameters = null)
        {
            // A command with no action cannot be parsed, so it throws to the caller.
            if (targetCommand.CommandAction == null)
            {
                throw new NullReferenceException();
            }

            // The URL parser is used only for the GroupingId lookup in the LoadEMCMSPage case.
            var urlActionParser = new UrlActionParserUtility(targetCommand.CommandAction);

            var command = targetCommand.CommandAction.Contains('?')
            ? targetCommand.CommandAction.Split(Protocol.AppProtocol, StringSplitOptions.None)[1].Split("?", StringSplitOptions.None)[0]
            : targetCommand.CommandAction.Split(Protocol.AppProtocol, StringSplitOptions.None)[1];


            // The search text is whatever lies between the first '?' and any second '?'. It is not
            // parsed as name=value pairs.
            var searchText = targetCommand.CommandAction.Contains('?')
                ? targetCommand.CommandAction.Split("?", StringSplitOptions.None)[1]
                : null;
            
            // Names are matched exactly. A name with no case does nothing, and no error is raised.
            switch (command)
            {
                case "ReturnToInitializationSelection":
                    // Clear the navigation stack
                    parameters = new NavigationParameter { PushToRoot = true };

                    // Initialization selection replaces the root with fresh parameters, ignoring
                    // those the caller passed.
                    InitializationSelectionPageNavigationHandler(parameters);
                    break;

                case "OpenCommandCoinLog":

                    CommandCoinTabbedPageNavigationHandler(parameters);
                    break;

                case "DoAppRatingPrompt":

                    // The store rating prompt is started without waiting for it.
                    CommandAction_AppRatingHandler();
                    break;
                
                case "LoadAboutPage":

                    VersionPageNavigationHandler(parameters);
                    break;
                
                case "LoadDisclaimerPage":

                    DisclaimerPageNavigationHandler(parameters);
                    break;
                
                // LoadEMCMSPage loads EMCMS configurations as a modal only
                case "LoadEMCMSPage":

                    // Attempt to parse the groupingId from the CommandAction. If it fails, Guid.Empty is passed to the overload method.
                    var GroupingId = Guid.TryParse(urlActionParser.GetParameterValue("GroupingId", null),
                        out var id) ? id : Guid.Empty;

                    // An absent or malformed GroupingId becomes Guid.Empty. The caller's
                    // parameters are passed unchanged, with no modal default applied in this case.
                    AppConfigurationManagerPageNavigationHandler(GroupingId, parameters);
                    break;

                case "LoadFavorites":

                    // Favourites are resolved one link at a time. Entries whose link no longer
                    // loads are skipped, so the list can be shorter than the number of favourite
                    // records.
                    var favorites = new List<Link>();

                    var favoriteEntityList = await favoriteService.GetAllFavoriteLinksAsync();

                    foreach (var favoriteEntity in favoriteEntityList)
                    {
                        var link = await linkService.GetLinkAsync(favoriteEntity.LinkId);

                        if (link != null)
                        {
                            favorites.Add(link);
                        }
                    }

                    FavoritesPageNavigationHandler(favorites, parameters);
                    break;
                
                case "AddFeedback":
                case "LoadFeedbackPage":
                    // Both feedback commands open a support ticket instead of navigating to a
                    // page.
                    await supportTicketService.CreateTicket();
                    break;
                
                case "LoadHelpPage":
                case "LoadInstructionsPage":
                    // The caller's parameters are replaced so the help page always becomes the
                    // root.
                    parameters = new NavigationParameter { ContentPageTitle = appSettingsService.HelpPageTitle, PushToRoot = true };
                    GenericInterfacePageNavigationHandler(appSettingsService.HelpPageLocation, parameters);
                    break;
                
                case "LoadPrivacyPolicyPage":
                    // The privacy policy keeps the caller's parameters, so with none it is pushed
                    // onto the stack instead of replacing the root.
                    GenericInterfacePageNavigationHandler(appSettingsService.PrivacyPolicyLocation, parameters);
                    break;

                case "LoadTutorialPage":
                    TutorialPageNavigationHandler(appSettingsService.TutorialResourcesLocation, parameters, null);
                    break;

                case "LoadFMSCalculator":
                    // The boot service is resolved from the app's service provider, not injected.
                    // Its defaults are loaded before the calculator page is created.
                    await App.ServiceProvider.GetRequiredService<FmsCalculator.Services.IFmsBootService>().LoadDefaultParameters();
                    FmsCalculatorPageNavigationHandler(parameters);
                    break;

                case "OpenOccupationSearch":
                    // Occupation search passes null, so the selection handler applies its own
                    // modal default titled 'Occupation Search'.
                    await MocSelectionPageNavigationHandler(null);
                    break;
                
                case "LoadOverallExamScorePage":
                    // The exam score page is built inline and placed using the caller's
                    // parameters.
                    NavigationHandler(new OverallExamScorePage(parameters), parameters);
                    break;

                case "LoadSearchPage":
                    // Search needs text after '?'; without it nothing opens. Results get fresh
                    // parameters titled 'Search Results', so the caller's placement choices are
                    // not used.
                    if (searchText is not null)
                    {
                        var searchParameters = new NavigationParameter
                        {
                            ContentPageTitle = "Search Results"
                        };
                        var searchResults = await linkService.SearchAsync(searchText);
                        LinkListPageNavigationHandler(searchResults, searchParameters);
                    }
                    break;

                // Command Cases that are blank. Commands are codified JavaScript commands
                // Developers will always put a `emcms://` as a prefix for a Command so that
                // it calls this NavigationService:ContentType_CommandNavigationHandler function
                // (I.e. - `emcms://GoBackInNavigationStack)

                case "LoadFormValues":
                    // This name and all the names that follow are recognised but do nothing in
                    // this handler; the switch simply exits.
                    break;

                case "CloseTutorials":
                    break;

                case "DeleteReminder":
                    break;

                case "SaveFormValues":
                    break;

                case "AlertNavigationPreventionForItem":
                    break;

                case "LoadLearningCourseCompletionPage":
                    break;

                case "PrintCourseCompletionCertificate":
                    break;

                case "CacheAndDisplayContentDoc":
                    break;

                case "CreateAndShowReminderList":
                    break;

                case "DownloadAllConfigurations":
                    break;

                case "ClearAllCachedDocuments":
                    break;

                case "GoBackInNavigationStack":
                    break;

                case "ReturnFormIsDirtyResult":
                    break;

                case "CreateCourseDueDateReminder":
                    break;

                case "GetLastAudioPlayerTimestamp":
                    break;

                case "LoadFirstCategoryTopContent":
                    break;

                case "LoadQuestionnaireResultPage":
                    break;

                case "ExecuteSqlForResult":
                    break;

                case "LoadAddReminderPage":
                    break;

                case "LoadPendingCategory":
                    break;

                case "LoadPnPReminderList":
                    break;

                case "PopCurrentInterface":
                    break;

                case "ExportWebViewFormDataToCsv":
                    break;

                case "GetCompletedQuestionnaires":
                    break;

                case "LoadLearningCourseInfoPage":
                    break;

                case "RemoveContentFromFavorites":
                    break;

                case "SaveRoleSelectionAndAccept":
                    break;

                case "GetQuestionnaireStateJsonWithCallback":
                    break;

                case "LoadConfigurationSelectionView":
                    break;

                case "RecordLastAudioPlayerTimestamp":
                    break;

                case "LoadImage":
                    break;

                case "LoadVideo":
                    break;

                case "LoadDownloadConfigurationPage":
                    break;

                case "LoadUrl":
                    break;

                case "RefreshContentLinkProperties":
                    break;

                case "RePrintCompletionCertificate":
                    break;

                case "SetLastActiveContentAsViewed":
                    break;

                case "SetAndroidTheme":
                    break;

                case "SetLastActiveContentAsViewedAndGetNextContent":
                    break;

                case "SetLastActiveContentAsViewedAndLoadHelpPage":
                    break;

                case "SetLastActiveContentAsViewedAndRecordAssesmentScore":
                    break;
            }
        }
        
        /// <summary>
        /// Resolves a document record to a location and opens it externally or in the browser. The
        /// location forms are tried in this order: blank, http, the %CURRENT_ENV% placeholder, a
        /// relative path, and an emcms URL. Exceptions are logged and rethrown to
        /// ContentTypeNavigationHandler.
        /// </summary>
        private async Task ContentType_DocumentNavigationHandler(Content targetContent, NavigationParameter? baseParameter)
        {
            try
            {
                var targetDocument = await documentService.GetByIdAsync(targetContent.TargetId);

                if (targetDocument is null &&
                    string.IsNullOrWhiteSpace(targetDocument?.DocumentLocation) &&
                    string.IsNullOrWhiteSpace(targetDocument?.DocumentFileName) &&
                    string.IsNullOrWhiteSpace(targetDocument?.DocumentExtension))
                {
                    throw new NullReferenceException();
                }

                // Get Assests Path
                var documentLocation = targetDocument.DocumentLocation;

                // Load Default if no assets path is provided
                if (string.IsNullOrWhiteSpace(documentLocation))
                {
                    // For file name 'manual' and extension 'pdf' this gives 'manual.pdf', inside
                    // the 'documents' folder of the current configuration's assets.
                    var documentFileName = targetDocument.DocumentFileName + "." + targetDocument.DocumentExtension;
                    documentLocation = fileAccessService.CombinePaths(fileAccessService.CurrentConfigAssetsLocation,
                        "documents", documentFileName);
                }
                else
                {
                    // Browser Open | Load the url if it's a url
                    if (documentLocation.StartsWith("http"))
                    {
                        // Any location starting with 'http', which includes 'https', opens in the
                        // browser and pushes no page.
                        await shareService.LaunchBrowser(documentLocation);
                        return;
                    }
                    else if (documentLocation.Contains("%CURRENT_ENV%"))
                    {
                        // The placeholder is replaced through the Prefix utility before the
                        // location is resolved under storage.
                        var targetPathWithCurrentEnv = Prefix.ReplaceCurrentEnvironment(documentLocation);
                        
                        if (targetPathWithCurrentEnv.StartsWith("emcms://"))
                        {
                            targetPathWithCurrentEnv = targetPathWithCurrentEnv.Replace("emcms://", string.Empty);
                        }
                        
                        var downloadLocation = fileAccessService.CombinePaths(
                            fileAccessService.StorageLocation,
                            targetPathWithCurrentEnv);

                        if (fileAccessService.FileExists(downloadLocation) == false)
                        {
                            var appConfiguration = await appConfigurationService.GetByFileKeyAsync(targetPathWithCurrentEnv);

                            // The download runs with navigation afterwards suppressed. The
                            // location below is set to the storage path whether or not the
                            // download succeeded, and PdfPageNavigationHandler alerts if the file
                            // is still absent.
                            await PrepareEmcmsObjectBeforeNavigation(appConfiguration, false, null, true);
                        }
                        
                        documentLocation = downloadLocation;
                    }
                    // Local Content System source | Use the combined location if they didn't provide the full path
                    // Host - emcms://<hostname>/path/to/location/to/asset.pdf
                    // Local - /path/to/location/to/asset.pdf
                    else if (documentLocation.StartsWith("emcms://", StringComparison.OrdinalIgnoreCase) == false)
                    {
                        documentLocation = fileAccessService.CombinePaths(
                            fileAccessService.CurrentConfigAssetsLocation,
                            documentLocation.TrimStart('/'));
                    }
                    else
                    {
                        // Convert to file key
                        var targetPathEmcmsFileKey = UrlToS3KeyUtility.UrlToS3Key(documentLocation);

                        // The various locations a configuration will be downloaded to
                        string[] downloadLocations = [
                            fileAccessService.StorageLocation,
                            fileAccessService.RootPath,
                            Path.GetDirectoryName(fileAccessService.CurrentConfigAssetsLocation) ?? fileAccessService.CurrentConfigAssetsLocation
                        ];

                        // The roots are tried in order: storage, the root path, then the parent of
                        // the current assets folder. Blank roots are skipped, and the first root
                        // that contains the file wins.
                        string? existingLocation = null;
                        
                        // Foreach combined download location, check if file exists
                        foreach (var downloadLocation in downloadLocations.Where(p => string.IsNullOrWhiteSpace(p) == false))
                        {
                            var path = fileAccessService.CombinePaths(downloadLocation, targetPathEmcmsFileKey);
                            
                            if (fileAccessService.FileExists(path))
                            {
                                existingLocation = path;
                                break;
                            }
                        }
                        
                        // If the file exists, set the documentLocation to the existing location
                        if (existingLocation is not null)
                        {
                            documentLocation = existingLocation;
                        }
                        else
                        {
                            // When no copy exists anywhere, the file is expected under storage
                            // once the download below completes.
                            var downloadLocation = fileAccessService.CombinePaths(
                               fileAccessService.StorageLocation,
                               targetPathEmcmsFileKey);
                               
                            // Locates potential existing configuration for file key
                            var appConfiguration = await appConfigurationService.GetByFileKeyAsync(targetPathEmcmsFileKey);

                            // If the configuration is null, then we cant open the file (Hasn't been downloaded yet)
                            if (appConfiguration == null)
                            {
                                // Hasn't been downloaded yet
                                await alertService.DisplayAlert("Error", "Unable to locate the requested document.", "OK");
                                return;
                            }

                            // Prepare the configuration for download
                            await PrepareEmcmsObjectBeforeNavigation(appConfiguration, false, null, true, targetDocument.DocumentDisplayName ?? appConfiguration.DisplayTitle);
                            
                            // As in the environment branch, a failed or declined download leaves a
                            // path that PdfPageNavigationHandler reports as missing.
                            documentLocation = downloadLocation;
                        }
                    }
                }
                
                // Parameters are created when absent so the title fallback has somewhere to go. A
                // non-blank caller title takes precedence over the document's display name.
                baseParameter ??= new NavigationParameter();
                
                if (string.IsNullOrWhiteSpace(baseParameter.ContentPageTitle))
                {
                    baseParameter.ContentPageTitle = targetDocument.DocumentDisplayName;
                }

                PdfPageNavigationHandler(documentLocation, baseParameter);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Exception: {message}", e.Message); // Technically a critical error because it kills the current navigation
                throw;
            }
        }

        /// <summary>
        /// Opens a page record in one of three ways: in the browser, as a support ticket, or in a
        /// generic interface page. Only the last also records a viewed status for the first parent
        /// link and propagates it up the link tree. Exceptions are logged and rethrown.
        /// </summary>
        private async Task ContentType_PageNavigationHandler(Content targetContent, NavigationParameter? parameters = null)
        {
            try
            {
                var targetPage = await pageService.GetPage(targetContent.TargetId);

                if (targetPage?.PageSource == null)
                {
                    throw new NullReferenceException();
                }

                // Launch browser
                if (pageService.PageSourceIsExternal(targetPage.PageId))
                {
                    await shareService.LaunchBrowser(targetPage.PageSource);
                    return;
                }

                // Page sources containing 'feedback-error' are intercepted and open a support
                // ticket instead of a page.
                if (targetPage.PageSource.Contains("feedback-error"))
                {
                    await supportTicketService.CreateTicket();
                    return;
                }

                var targetPath = targetPage.PageSource;

                // Navigation happens before the viewed bookkeeping, so the page is already showing
                // when the status is written.
                GenericInterfacePageNavigationHandler(targetPath, parameters);

                // Mark page as viewed
                var contentParentLinks = await linkService.GetParentLinksOfContentAsync(targetContent);

                // Content with no parent link is shown but not recorded as viewed.
                if (contentParentLinks is null || contentParentLinks.Count == 0)
                {
                    return;
                }

                // Get first as it's likely the only case reaches 1 for the moment
                var link = contentParentLinks.FirstOrDefault();

                if (link is not null)
                {
                    var viewedStatus = await viewedContentService.GetViewedContentForLink(link);

                    // An existing viewed record keeps its id, link, completion flag and date
                    // wherever those are set. Only missing fields are filled. On a first view,
                    // completion comes from PageMarkViewedOnOpen and the date is the current UTC
                    // time.
                    await viewedContentService.AddOrUpdateViewedContentAsync(new ViewedContent
                    {
                        ViewedContentId = viewedStatus?.ViewedContentId ?? Guid.NewGuid(),
                        LinkId = viewedStatus?.LinkId ?? link.LinkId,
                        ViewedContentIsComplete = viewedStatus?.ViewedContentIsComplete ?? targetPage.PageMarkViewedOnOpen,
                        DateCompleted = viewedStatus?.DateCompleted ?? DateTime.UtcNow
                    });

                    // Parent links are updated through the link service with the category and
                    // viewed services. The flyout menu is then told which link changed so its
                    // indicators can refresh.
                    await linkService.UpdateViewedStatusForParentsAsync(link, viewedContentService, categoryService);
                    FlyoutPageMenuViewModel.RaiseViewedStatusUpdated(link.LinkId);
                }
            }
            catch (Exception e)
            {
                logger.LogError("Exception: {message}", e.Message); // Technically a critical error because it kills the current navigation
                throw;
            }
        }

        private async Task ContentType_QuestionPageNavigationHandler(Content targetContent,
            NavigationParameter parameters)
        {
            try
            {
                // A missing question throws inside the try block, so it is logged and then
                // rethrown to the caller.
                var question = await questionService.GetQuestionAsync(targetContent.TargetId);

                if (question == null)
                {
                    throw new NullReferenceException();
                }

                // The question type picks the page. True-or-false and any type not listed use the
                // generic question page.
                switch (question.Type)
                {
                    case QuestionTypes.SingleChoice:
                    {
                        // We do not reference a parent or start index because the scope of this is dictated by
                        // the task of loading an individual quiz item, not in the context of a Questionnaire
                        var singleMultiChoiceQuestionPage =
                            new SingleMultipleChoiceQuestionPage(question, parameters);

                        NavigationHandler(singleMultiChoiceQuestionPage, parameters);
                        break;
                    }

                    case QuestionTypes.MultipleChoice:
                    {
                        var multipleChoiceQuestionPage =
                            new MultipleChoiceQuestionPage(question, parameters);

                        NavigationHandler(multipleChoiceQuestionPage, parameters);
                        break;
                    }

                    // Assessment questions share the matching page.
                    case QuestionTypes.Matching:
                    case QuestionTypes.Assessment:
                    {
                        var matchingQuestionPage =
                            new MatchingQuestionPage(question, parameters);

                        NavigationHandler(matchingQuestionPage, parameters);
                        break;
                    }

                    case QuestionTypes.TrueOrFalse:
                    default:
                    {
                        // The generic page receives null and 0 for the questionnaire context and
                        // start index, because this question stands alone.
                        var questionPage = new Pages.QuestionnairePages.QuestionPage(question, null, 0, parameters);

                        NavigationHandler(questionPage, parameters);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                logger.LogError("Exception: {message}", e.Message); // Technically a critical error because it kills the current navigation
                throw;
            }
        }

        private async Task ContentType_QuestionnairePageNavigationHandler(Content targetContent,
            NavigationParameter parameters)
        {
            try
            {
                var questionnaire = await questionnaireService.GetQuestionnaireAsync(targetContent.TargetId);

                if (questionnaire == null)
                {
                    throw new NullReferenceException();
                }

                // In learning library apps, questionnaires always push onto the stack, overriding
                // a modal request.
                if (appSettingsService.AppType == ApplicationSetting.ApplicationType.LearningLibrary)
                {
                    parameters.ModalPage = false;
                }
                
                var questionnairePage = new Pages.QuestionnairePages.QuestionnairePage(questionnaire, parameters);

                NavigationHandler(questionnairePage, parameters);
            }
            catch (Exception e)
            {
                logger.LogError("Exception: {message}", e.Message); // Technically a critical error because it kills the current navigation
                throw;
            }
        }

        private async Task ContentType_RssFeedNavigationHandler(Content targetContent, NavigationParameter parameters)
        {
            try
            {
                var targetRssFeed = await rssFeedService.GetRssFeedAsync(targetContent.TargetId);

                if (targetRssFeed?.RssFeedLink == null)
                {
                    throw new NullReferenceException();
                }
                
                // The RSS page needs its own parameter type, so the shared fields are copied and
                // the feed's image setting is added. A blank caller title falls back to the feed
                // title, and a null tutorial location becomes empty.
                var rssFeedNavigationParameter = new RssFeedNavigationParameter()
                {
                    ContentPageTitle = string.IsNullOrWhiteSpace(parameters.ContentPageTitle) ? targetRssFeed.RssFeedTitle : parameters.ContentPageTitle,
                    ContentTutorialLocation = parameters.ContentTutorialLocation ?? string.Empty,
                    ModalPage = parameters.ModalPage,
                    PushToRoot = parameters.PushToRoot,
                    ShowFeedImages = targetRssFeed.RssShowFeedImages
                };

                var rssFeedPage = new RssFeedPage(targetRssFeed.RssFeedLink, rssFeedNavigationParameter);

                NavigationHandler(rssFeedPage, rssFeedNavigationParameter);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Exception: {message}", e.Message);
                throw;
            }
        }

        private async Task ContentType_VideoNavigationHandler(Content targetContent, NavigationParameter parameters)
        {
            try
            {
                var video = await videoService.GetVideoAsync(targetContent.TargetId);

                if (video?.VideoSource is not null)
                {
                    // A content video that belongs to an appconfig will always start with emcms://
                    if (video.VideoSource.StartsWith("emcms://"))
                    {
                        video.AppConfigurationDownload = true;
                    }
                }

                // VideoPageNavigationHandler catches its own errors, so the catch here only sees
                // failures from the video lookup.
                await VideoPageNavigationHandler(video, parameters);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Exception: {message}", e.Message);
                throw;
            }
        }

        #region LocationHandlers

        private void CommandAction_AppRatingHandler()
        {
            // Runs on the main thread without being awaited, so the command returns before the
            // store prompt appears. When the platform returns no store id, no prompt is shown.
            MainThread.InvokeOnMainThreadAsync(() =>
            {
                var storeId = nativeOperations.GetStoreId();

                if (storeId != null)
                {
                    appRating.PerformRatingOnStoreAsync(storeId);
                }
            });
        }

        #endregion

        /// <summary>
        /// Opens a downloaded configuration according to the kind its file extension maps to. The
        /// course kinds switch the app over to that configuration; HTML, image, PDF and media open
        /// a page for the file. Any other kind throws.
        /// </summary>
        public async Task AppConfigurationNavigationHandler(AppConfiguration appConfiguration,
            NavigationParameter? parameters = null)
        {
            // Combine the storage location with the file key
            var targetSource = fileAccessService.CombinePaths(fileAccessService.StorageLocation, appConfiguration.FileKey);

            // Only the extension of the file name decides the branch. The file itself is located
            // by the file key under storage.
            switch (EmcmsObject.GetConfigurationType(fileAccessService.GetFileExtension(appConfiguration.FileName)))
            {
                case EmcmsObject.ConfigurationType.CourseBundle:
                case EmcmsObject.ConfigurationType.Course:
                case EmcmsObject.ConfigurationType.CourseAssets:
                {
                    // Set first: a database opened while the old one closes is then the new configuration's
                    appConfigurationService.Set(appConfiguration);
                    
                    // The shutdown runs after the configuration is set. The shell is then rebuilt
                    // on the main thread without waiting for that to finish.
                    await contentDatabaseAccessService.CleanupAndShutdownAsync();
                    
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        if (Application.Current != null)
                        {
                            Application.Current.Windows[0].Page = new FlyoutPageBase(null, null);
                        }
                    });
                    
                    break;
                }
                case EmcmsObject.ConfigurationType.HtmlPage:
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        // Parameters are defaulted inside the main-thread callback, titled with
                        // the configuration's display name.
                        parameters ??= new NavigationParameter { ContentPageTitle = appConfiguration.DisplayTitle };

                        // An HTML configuration is opened at the index.html inside the directory
                        // named after its file without the extension. For example, key 'site.zip'
                        // opens 'site/index.html' under storage.
                        var page = fileAccessService.GetFilePathWithoutExtension(targetSource) + "/index.html";

                        GenericInterfacePageNavigationHandler(page, parameters, true);
                    });
                    break;
                }

                case EmcmsObject.ConfigurationType.Image:
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        parameters ??= new NavigationParameter { ContentPageTitle = appConfiguration.DisplayTitle };

                        // Setting emcmsSource to true makes the image page use this storage path
                        // instead of joining it to the assets location.
                        ImagePageNavigationHandler(targetSource, parameters, true);
                    });
                    
                    break;
                }

                case EmcmsObject.ConfigurationType.Pdf:
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        parameters ??= new NavigationParameter { ContentPageTitle = appConfiguration.DisplayTitle };

                        // PDFs open externally through PdfPageNavigationHandler, which alerts if
                        // the file is absent.
                        PdfPageNavigationHandler(targetSource, parameters);
                    });

                    break;
                }

                case EmcmsObject.ConfigurationType.Media:
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        // A media configuration reuses a stored video with the same source when
                        // one exists. Otherwise a video record is built from the configuration: it
                        // autoplays, shows controls, marks itself viewed on open and does not
                        // track watch time.
                        var video = await videoService.GetVideoBySourceAsync(appConfiguration.FileKey) ?? new Video
                        {
                            VideoId = appConfiguration.AppConfigurationId,
                            VideoTitle = appConfiguration.Title,
                            VideoSource = appConfiguration.FileKey,
                            VideoMarkViewedOnOpen = true,
                            VideoLoadNextContentOnFinished = false,
                            VideoLoadHelpPageOnFinished = false,
                            VideoAutoPlay = true,
                            VideoShowsControls = true,
                            VideoTrackTimeWatched = false,
                            LastTimestampWatched = "0"
                        };

                        // Forced on so the video path is resolved under storage, where downloaded
                        // configurations live.
                        video.AppConfigurationDownload = true;

                        parameters ??= new NavigationParameter
                        {
                            ContentPageTitle = video?.VideoTitle ?? appConfiguration.DisplayTitle
                        };

                        await VideoPageNavigationHandler(video, parameters);
                    });

                    break;
                }

                default:
                    // Any other configuration kind raises a general exception to the caller.
                    throw new Exception("appConfiguration is not supported.");
            }
        }

        /// <summary>
        /// Guards a download with connectivity and Wi-Fi checks, then shows a loading popup whose
        /// view model performs the download or update. preventNavigationAfterDownload and title are
        /// passed to that view model unchanged.
        /// </summary>
        public async Task PrepareEmcmsObjectBeforeNavigation(AppConfiguration targetAppConfiguration, bool isUpdate, AppConfiguration? currentAppConfiguration = null, bool preventNavigationAfterDownload = false, string? title = null)
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // Without a connection the user is alerted and nothing is downloaded. Callers such
                // as the video and document handlers then find the file still missing.
                if (!connectivityService.IsConnected)
                {
                    logger.LogError("Connectivity: {connectivity}", connectivityService.IsConnected);
                    
                    await alertService.DisplayConnectivityAlertAsync();
                    
                    return;
                }
                
                // If connection is not Wifi
                if (Connectivity.Current.ConnectionProfiles.Contains(ConnectionProfile.WiFi) == false)
                {
                    // On any connection without a Wi-Fi profile, the user must confirm the
                    // download. Declining ends the method without downloading.
                    var acceptDownload = await alertService.DisplayConnectionSpeedAlertAsync();

                    // If user does not want to download the configuration, exit the method
                    if (acceptDownload == false)
                    {
                        logger.LogInformation("User is not on Wi-Fi for downloading content and does not want to download.");
                        return;
                    }
                }

                // The popup's initializer hands its view model both the current and the target
                // configuration. Errors while starting or awaiting the work become an alert, which
                // says updating or downloading according to isUpdate.
                await popupService.ShowPopupAsync<LoadingPopUpPageViewModel>(loadingViewModel =>

                    MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        try
                        {
                            var handleBeforeNavigation =
                                loadingViewModel.SetAppConfiguration(currentAppConfiguration, targetAppConfiguration,
                                    isUpdate, preventNavigationAfterDownload, title);

                            await handleBeforeNavigation;
                        }
                        catch (Exception)
                        {
                            await alertService.DisplayAlert("Error",
                                $"There was an error {(isUpdate ? "updating" : "downloading")} the requested file.", "OK");
                        }
                    })
                );
            });
        }

        public void FmsCalculatorPageNavigationHandler(NavigationParameter? parameters = null)
        {
            var fmsCalculatorPage = new FmsCalculatorPage(parameters);

            NavigationHandler(fmsCalculatorPage, parameters);
        }

        public void FmsParameterTutorialPageNavigationHandler(ParameterView parameterView, string source, NavigationParameter? parameters = null)
        {
            var parameterTutorialPage = new FmsParameterTutorialPage(parameterView, source, parameters);
            
            NavigationHandler(parameterTutorialPage, parameters);
        }

        public void FmsResultPageNavigationHandler(NavigationParameter? parameters = null)
        {
            var resultsPage = new FmsResultsPage(parameters);

            // The results page receives the caller's parameters even when they are null. Placement
            // then uses a default titled 'Results'.
            var resultParameter = parameters ?? new NavigationParameter { ContentPageTitle = "Results" };

            NavigationHandler(resultsPage, resultParameter);
        }

        public void HistoryGraphPageNavigationHandler(Queue<FmsCutRecord> pendingCuts, NavigationParameter? parameters = null)
        {
            var graphPage = new HistoryGraphPage(pendingCuts, parameters);

            // The same pattern as the results page applies, with the default title 'FMS
            // Breakdown'.
            var graphParameters = parameters ?? new NavigationParameter { ContentPageTitle = "FMS Breakdown" };

            NavigationHandler(graphPage, graphParameters);
        }

        public void PieChartPageNavigationHandler(NavigationParameter? parameters = null)
        {
            var pieChartPage = new PieChartPage(parameters);

            // The pie chart uses the same default title as the history graph.
            var pieChartParameters = parameters ?? new NavigationParameter { ContentPageTitle = "FMS Breakdown" };

            NavigationHandler(pieChartPage, pieChartParameters);
        }

        /// <summary>
        /// Decides where a course resumes. If the course is complete and completion is enabled, the
        /// completion page opens. Otherwise the active learning link is used, or, failing that, the
        /// first unviewed sequential link. The chosen link's content then opens as the new root.
        /// </summary>
        public async Task BeginCourseNavigationHandler(NavigationParameter? parameters = null)
        {
            var firstUnviewedLink = await linkService.GetFirstUnviewedSequentialLinkAsync(categoryService, viewedContentService);
            var lastViewLink = await linkService.GetLinkIsActiveLearningCourseContentAsync();
            // The completion service is awaited before the app setting is read, so the check runs
            // even when course completion is disabled.
            var courseCompleteAndIsCourseApp = await courseCompletionInfoService.CurrentRunningCourseIsComplete(viewedContentService) && appSettingsService.EnableCourseCompletion;

            if (courseCompleteAndIsCourseApp)
            {
                try
                {
                    await CompletionPageNavigationHandler();
                    return;
                }
                catch (Exception e)
                {
                    // A failed completion navigation is logged, and the method falls back to
                    // opening course content.
                    logger.LogError("Exception: {message}", e.Message);
                }
            }

            if (lastViewLink != null)
            {
                // The active link overrides the first unviewed one, so the learner returns to
                // where they were rather than to the earliest unviewed link.
                firstUnviewedLink = lastViewLink;
            }

            // With neither link available, nothing opens and no alert is shown.
            if (firstUnviewedLink == null) return;
            
            var targetContent = await contentService.GetContentByLinkIdAsync(firstUnviewedLink.LinkId);
            
            if (targetContent == null)
            {
                await alertService.DisplayAlert("Error", "No content found for the selected link.", "OK");
                return;
            }

            // Content opens on the main thread with PushToRoot and the link text as title. The
            // caller's parameters are ignored.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await ContentTypeNavigationHandler(targetContent,
                    new NavigationParameter
                    {
                        // Name of the object to be opened
                        ContentPageTitle = firstUnviewedLink.LinkText ?? "Course Content",
                        // Always push new page to root
                        PushToRoot = true
                    });
            });
        }

        /// <summary>
        /// Works only when the flyout Detail is the course tabbed page; any other layout logs a
        /// warning. Exceptions are logged and never thrown, and the awaited completed task adds no
        /// waiting.
        /// </summary>
        public async Task CompletionPageNavigationHandler(NavigationParameter? parameters = null)
        {
            try
            {
                // Goes to completion page in the course
                if (Application.Current?.Windows != null && Application.Current.Windows[0].Page is FlyoutPageBase flyoutPageBase && 
                    flyoutPageBase.Detail is Pages.LearningCourse.CourseTabbedPage mainTabbedPage)
                {
                    mainTabbedPage.GoToCompletionPage();
                }
                else
                {
                    logger.LogWarning("MainPage was not LearningCourseMasterDetailPage or Detail was not LearningCourseMainTabbedPage");
                }
            }
            catch (Exception e)
            {
                logger.LogError(e, "Error navigating to completion page");
            }

            await Task.CompletedTask;
        }

        public async Task MocSelectionPageNavigationHandler(NavigationParameter? parameters = null)
        {
            var mocList = await mocService.GetMocList();
            // The whole list is loaded before the page is built. The page gets the caller's
            // parameters, while placement defaults to a modal titled 'Occupation Search'.
            var mocSelectionPage = new MocSelectionPage(mocList, parameters);

            var finalParameters = parameters ?? new NavigationParameter
            {
                ContentPageTitle = "Occupation Search",
                ModalPage = true
            };

            NavigationHandler(mocSelectionPage, finalParameters);
        }

        private async Task ContentType_CredentialNavigationHandler(Content targetContent, NavigationParameter? parameters = null)
        {
            try
            {
                Credential? credential = await credentialService.GetByCredentialId(targetContent.TargetId);

                // A missing credential throws inside the try block, so it is logged and rethrown
                // to the content dispatcher.
                if (credential == null)
                {
                    throw new NullReferenceException();
                }

                // The caller's parameters reach the credential page unchanged, including null.
                CredentialPageNavigationHandler(credential, parameters);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Exception: {message}", e.Message);
                throw;
            }
        }

        public void CareerAreaPageNavigationHandler(CareerAreaCategory category, CareerAreaType type, NavigationParameter? parameters = null)
        {
            // The two career area types open different pages. Each defaults to replacing the root,
            // with a title that names the category.
            switch (type)
            {
                case CareerAreaType.InDemand:
                    var careerAreaCredentialPage = new CareerAreaCredentialPage(category, parameters);

                    var credentialParameters = parameters ?? new NavigationParameter
                    {
                        ContentPageTitle = $"In Demand By Career Area - {category}",
                        PushToRoot = true
                    };

                    NavigationHandler(careerAreaCredentialPage, credentialParameters);
                    break;
                case CareerAreaType.MOCByCareerArea:
                    var careerAreaMocPage = new CareerAreaPage(category, parameters);

                    var mocParameters = parameters ?? new NavigationParameter
                    {
                        ContentPageTitle = $"Navy Career Area - {category}",
                        PushToRoot = true
                    };

                    NavigationHandler(careerAreaMocPage, mocParameters);
                    break;
                default:
                    // Unknown types show an alert that is discarded without being awaited, and no
                    // page opens.
                    _ = alertService.DisplayAlert("Error", $"Unknown career area type: {type}", "OK");
                    return;
            }
        }

        public void CredentialPageNavigationHandler(Credential credential, NavigationParameter? parameters = null)
        {
            var credentialPage = new CredentialPage(credential, parameters);

            NavigationHandler(credentialPage, parameters);
        }

        private async Task MocNavigationHandler(Content targetContent, NavigationParameter? parameters = null)
        {
            try
            {
                var moc = await mocService.GetByMocId(targetContent.TargetId);

                if (moc == null)
                {
                    throw new NullReferenceException();
                }

                var mocPage = new MocTabbedPage(moc, parameters);
                // The title defaults to the record's Title, or 'Occupation' when it has none.
                // Caller parameters take precedence.
                var mocParameters = parameters ?? new NavigationParameter { ContentPageTitle = moc.Title ?? "Occupation" };

                NavigationHandler(mocPage, mocParameters);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Exception: {message}", e.Message);
                throw;
            }
        }

        public async Task OccupationNavigationHandler(Content targetContent, NavigationParameter? parameters = null)
        {
            try
            {
                // The type string is switched on again here. Any type other than these three does
                // nothing.
                switch (targetContent.ContentType)
                {
                    // Civilian Equivalent
                    case "CIVEQUIV":

                        var civEquiv = await civEquivService.GetByCivEquivId(targetContent.TargetId);
                        // A civilian equivalent opens an external profile page in the browser by
                        // appending its code to a fixed address. A missing record or code is
                        // skipped silently, whereas FEDOCC and MSC throw when their record is
                        // missing.
                        if (civEquiv != null && civEquiv.Code != null)
                        {
                            await shareService.LaunchBrowser("https://www.mynextmove.org/vets/profile/summary/" + civEquiv.Code);
                        }
                        break;
                    // Federal Occupation
                    case "FEDOCC":

                        var fedOcc = await fedOccService.GetByFedOccId(targetContent.TargetId);

                        if (fedOcc == null)
                        {
                            throw new NullReferenceException();
                        }

                        var fedOccPage = new FedOccPage(fedOcc, parameters);
                        // Caller parameters take precedence; otherwise the title is the record's
                        // Title or 'Occupation'.
                        var fedOccParameters = parameters ?? new NavigationParameter { ContentPageTitle = fedOcc.Title ?? "Occupation" };

                        NavigationHandler(fedOccPage, fedOccParameters);
                        break;
                    // Military Service Code
                    case "MSC":

                        var msc = await mscService.GetByMscId(targetContent.TargetId);

                        if (msc == null)
                        {
                            throw new NullReferenceException();
                        }

                        var mscPage = new MscPage(msc, parameters);
                        // Follows the same title fallback as the FEDOCC case.
                        var mscParameters = parameters ?? new NavigationParameter { ContentPageTitle = msc.Title ?? "Occupation" };

                        NavigationHandler(mscPage, mscParameters);
                        break;
                }
            }
            catch (Exception e)
            {
                logger.LogError(e, "Exception: {message}", e.Message);
                throw;
            }
        }
        
        // Target Source: https://usmap.osd.mil/navyRatings.htm?id={MoC_Code}&trade={Code}
        public async Task UsmapNavigationHandler(Content targetContent)
        {
            try
            {
                // The browser URL is built from the record's MocCode and Code. A missing record,
                // or a missing value in either field, leaves nothing to open, with no alert.
                var usmap = await usmapService.GetByUsmapId(targetContent.TargetId);

                if (usmap != null)
                {
                    if (usmap.MocCode != null && usmap.Code != null)
                    {
                        await shareService.LaunchBrowser("https://usmap.osd.mil/navyRatings.htm?id=" + usmap.MocCode + "&trade=" + usmap.Code);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors here are written to the console instead of the logger, then rethrown.
                Console.WriteLine(e);
                throw;
            }
        }
    }
}
