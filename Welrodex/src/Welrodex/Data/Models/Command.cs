/*
 * Runs a stored command when it is clicked. The command's CommandAction string is parsed as a
 * URL-like action, and its protocol and action name choose what happens. A custom-functionality
 * handler resolved through the XLabs Resolver gets the first chance to handle the action: a
 * negative result reports failure, a positive result reports success, and zero lets the built-in
 * handling run. The built-in handling opens http/https links externally, passes emcms requests to
 * the web view request handler, and for talrafen/app dispatches on the action name to pages,
 * prompts, permission checks or a configuration boot. SetComplete reports the outcome to the
 * caller, and most successful branches call it before navigating.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using WELRODEX.Forms;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebViews;
using Plugin.Media.Abstractions;
using WELRODEX.Abstractions;
using XLabs.Ioc;
using XLabs.Platform.Services;
using Xamarin.Forms.Xaml;
using System.Net.Http;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// A click-listener record whose whole behaviour comes from CommandAction. Content reaches it
    /// through CommandLib when a COMMAND content item is clicked, and passes itself as
    /// parentContent.
    /// </summary>
    public class Command : WelrodexClickListener
    {
        /// <summary>
        /// The identifier Content.TargetId refers to when ContentType is COMMAND.
        /// </summary>
        [PrimaryKey]
        public Guid CommandId { get; set; }

        /// <summary>
        /// Parsed by UrlActionParser on each click; its Protocol picks the outer switch and its
        /// Action picks the inner one.
        /// </summary>
        public string CommandAction { get; set; }
        /// <summary>
        /// When non-empty, Content.ActionIconPath shows this image instead of the generic command
        /// icon.
        /// </summary>
        public string CommandImage { get; set; }

        /// <summary>
        /// Commands return an empty string, so they supply no default title of their own.
        /// </summary>
        public override string DefaultTitleOverride
        {
            get { return String.Empty; }
        }

        public override async Task OnClick(
            Func<Xamarin.Forms.Page, Task> onNavigation,
            Content parentContent,
            string titleOverride,
            Xamarin.Forms.Page callingPage,
            Func<bool, Task> SetComplete,
            bool presentedModally = false
        )
        {
            // The action is parsed before the custom handler runs, but the parser is only used
            // after that handler returns zero.
            var actionParser = new UrlActionParser(CommandAction);

            // The null check below lets the built-in handling run when no custom functionality is
            // resolved.
            var recognizedCustomFunction = Resolver.Resolve<ICustomFunctionality>();

            if (recognizedCustomFunction != null)
            {
                // The handler sees the raw action string, not the parsed form, and returns a
                // signed result: below zero is failure, above zero is success, and zero falls
                // through to the switch.
                var result = await recognizedCustomFunction.OnWELRODEXCommand(CommandAction, onNavigation, titleOverride, callingPage);

                if (result < 0)
                {
                    await SetComplete(false);
                    return;
                }
                else if (result > 0)
                {
                    await SetComplete(true);
                    return;
                }
            }

            // Alerts and modal pushes need a page; without a calling page they use the app's main
            // page.
            var actionPage = callingPage ?? App.Instance.MainPage;

            // Used by the http/https branch, by app rating, and (resolved again) by
            // cached-document management.
            var nativeOperations = Resolver.Resolve<INativeOperations>();

            switch (actionParser.Protocol)
            {
                case "http":
                case "https":
                    // Offline, an alert is shown instead of opening the link. Neither path in this
                    // branch calls SetComplete.
                    if (WelrodexShared.ValidInternetConectionExists())
                    {
                        nativeOperations.OpenUrlExternally(CommandAction);
                    }
                    else
                    {
                        await actionPage.DisplayAlert("No Internet Connection", "An internet connection is required to view this link. Please connect and try again.", "Ok");
                    }
                    break;
                case "emcms":
                    // Completion is reported before the request handler runs, so it reflects that
                    // the action was dispatched, not how the handler finished.
                    await SetComplete(true);
                    // The loading callback does nothing, both alert callbacks show dialogs on
                    // actionPage, and onNavigation is passed for both navigation parameters.
                    await WelrodexWebViewClientHandler.EMCMSRequestHandler(
                        actionParser,
                        async isLoading => { await Task.Run(() => { return; }); },
                        async (title, message) => { await actionPage.DisplayAlert(title, message, "Ok"); },
                        async (title, message, ok, cancel) => { return await actionPage.DisplayAlert(title, message, ok, cancel); },
                        onNavigation,
                        onNavigation
                    );

                    break;
                case "talrafen":
                case "app":
                    // An action name that matches no case leaves the method without calling
                    // SetComplete.
                    switch (actionParser.Action)
                    {
                        case "LoadAboutPage":
                            await SetComplete(true);
                            await onNavigation(new WELRODEX.Forms.Pages.AboutPage());
                            break;
                        case "LoadInstructionsPage":
                        case "LoadHelpPage":
                            await SetComplete(true);
                            // The static RootDetailPresentedLink is set to null before the
                            // instructions page is shown.
                            WELRODEX.Forms.Pages.LearningCourseMasterDetailPage.RootDetailPresentedLink = null;
                            await onNavigation(new Forms.Pages.InstructionsPage()); 
                            break;
                        case "LoadFeedbackPage":
                            // The offline alert needs a page; if actionPage were null, the
                            // feedback page would be opened even while offline.
                            if (!WelrodexShared.ValidInternetConectionExists() && actionPage != null)
                            {
                                await actionPage.DisplayAlert("Offline", "Please connect to the internet to submit the feedback.", "OK");
                                await SetComplete(false);
                                break;
                            }
                            await SetComplete(true);
                            await onNavigation(new Forms.Pages.FeedbackPage(false)); 
                            break;
                        case "LoadReminderPage":
                            // On Android above API 22, where calendar permission is granted at run
                            // time, it is requested first, and a refusal ends the click with
                            // failure.
                            if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi > 22)
                            {
                                if (!await PermissionsManager.RequestCalendarPermissionAsync())
                                {
                                    await actionPage.DisplayAlert("Permission Denied", "Access to the device calendar is required to use reminders. If you wish to use reminders, permission must be given to the application to support this function.", "ok");
                                    await SetComplete(false);
                                    return;
                                }
                                Resolver.Resolve<ICalendarManager>().LoadCalendar();
                                // A new Guid in the file name gives each opening its own temporary
                                // reminders file in the install location; the page then loads that
                                // file.
                                var htmlFileName = "tempcache.reminders_" + Guid.NewGuid() + ".htm";
                                await HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(new WebViews.RazorViews.ReminderView() { Model = Resolver.Resolve<ICalendarManager>().GetReminderDisplayJson() }.GenerateString(), htmlFileName, Forms.App.installer.InstallLocation);
                                await SetComplete(true);
                                var remindersPage = new Forms.Pages.RemindersPage(htmlFileName);
                                await onNavigation(remindersPage);
                            }
                            else
                            {
                                // On other platforms the work runs inside a callback that OnClick
                                // does not await, so OnClick can return before SetComplete is
                                // called and before the page is shown.
                                Resolver.Resolve<ICalendarManager>().RequestAccessAndDoAction(new Action(async () =>
                                {
                                    var htmlFileName = "tempcache.reminders_" + Guid.NewGuid() + ".htm";
                                    await HtmlResourcesHelper.WriteStringFileToFolderInLocalStorage(new WebViews.RazorViews.ReminderView() { Model = Resolver.Resolve<ICalendarManager>().GetReminderDisplayJson() }.GenerateString(), htmlFileName, Forms.App.installer.InstallLocation);
                                    await SetComplete(true);
                                    var remindersPage = new Forms.Pages.RemindersPage(htmlFileName);
                                    await onNavigation(remindersPage);
                                }));
                            }
                            break;
                        case "LoadEMCMSPage":
                            Forms.Pages.BackgroundImagePage targetPage;
                            // When the configuration selection page is not used, the download
                            // selection page is shown, either for one grouping or for all
                            // selectable configurations.
                            if (!ApplicationSettings.UseConfigurationSelectionPage)
                            {
                                // A missing GroupingId parameter defaults to the empty Guid, which
                                // leads to the non-grouping branch; text that is not a Guid makes
                                // the Guid constructor throw.
                                var groupId = new Guid(actionParser.GetParameterValue("GroupingId", Guid.Empty.ToString()));

                                if (!groupId.Equals(Guid.Empty))
                                {
                                    // Each Report call records timing for one step of building the
                                    // grouping page.
                                    Benchmark groupingBenchmark = new Benchmark("Group data retrieval");

                                    var grouping = await Data.Lib.GroupingLib.GetGroupingByIdAsync(groupId);
                                    groupingBenchmark.Report("got grouping");

                                    groupingBenchmark.Report("updated grouping");

                                    var selectableConfigurations = await Data.Lib.AppConfigurationLib.GetAllSelectableConfigurations();
                                    groupingBenchmark.Report("got selectable configurations");

                                    targetPage = new Forms.Pages.ConfigurationDownloadSelectionPage(
                                        selectableConfigurations,
                                        isGrouping: true,
                                        grouping: grouping
                                    );

                                    //if a group is being downloaded, and a custom Title isn't provided, use the Group Title as the title
                                    titleOverride = grouping.Title;
                                    // The group title replaces titleOverride only for the
                                    // precedence check below.
                                    groupingBenchmark.Report(null);
                                }
                                else
                                {
                                    var selectableConfigurations = await Data.Lib.AppConfigurationLib.GetAllSelectableConfigurations();

                                    targetPage = new Forms.Pages.ConfigurationDownloadSelectionPage(
                                        selectableConfigurations,
                                        isGrouping: true
                                    );
                                }
                            }
                            else
                            {
                                // When the configuration selection page is used, it lists the
                                // bootable configurations.
                                List<AppConfiguration> configurationList = await Data.Lib.AppConfigurationLib.GetAllBootableConfigurations();
                                targetPage = new Forms.Pages.ConfigurationSelectionPage(configurationList);
                            }

                            // A Title parameter in the action wins over titleOverride. For
                            // example, "…?Title=Kits" gives the page the title Kits even when a
                            // group title was set; with no parameter, the group title or the
                            // caller's override is used.
                            var _titleOverride = actionParser.GetParameterValue("Title", null);
                            if (!string.IsNullOrEmpty(_titleOverride))
                                ((Xamarin.Forms.Page)targetPage).Title = _titleOverride;
                            else if (!string.IsNullOrEmpty(titleOverride))
                                ((Xamarin.Forms.Page)targetPage).Title = titleOverride;

                            await SetComplete(true);
                            await onNavigation(targetPage);
                            break;
                        case "DoAppRatingPrompt":

                            // Rating needs a connection; offline, the click ends with failure
                            // after an alert.
                            if (!WelrodexShared.ValidInternetConectionExists())
                            {
                                await actionPage.DisplayAlert("Offline", "Rate App not available offline.", "OK");
                                await SetComplete(false);
                                return;
                            }
                            // Android opens the native rating screen. On iOS a store id is needed
                            // to build the store URL. A platform that is neither leaves the branch
                            // without calling SetComplete.
                            if (WelrodexShared.IsAndroid)
                            {
                                nativeOperations.LoadAppRatings();
                                await SetComplete(true);
                            }
                            else if (WelrodexShared.IsIOS)
                            {
                                var appStoreId = nativeOperations.GetAppStoreId();
                                // A null store id ends the click with failure after an alert.
                                if (appStoreId == null) {
                                    await actionPage.DisplayAlert("Not Available", "Rate this app not currently available. Try again when the app is released.", "OK");
                                    await SetComplete(false);
                                    return;
                                }

                                var appStoreUrl = nativeOperations.GetAppStoreUrl(appStoreId);

                                nativeOperations.OpenUrlExternally(appStoreUrl);
                                await SetComplete(true);
                            }
                            break;
                        case "LoadDisclaimerPage":
                            await SetComplete(true);
                            // The disclaimer opens for reading only: the accept button is hidden
                            // and installations are skipped.
                            await onNavigation(new Forms.Pages.DisclaimerPage() { HideAcceptButton = true, SkipInstallations = true });
                            break;

                        case "LoadFavorites":
                            // Favorites are written to the install location before the root links
                            // are read for the page.
                            await UserFavorites.Instance.SaveToLocation(Forms.App.installer.InstallLocation);

                            await SetComplete(true);
                            var favoritesPage = new Forms.Pages.FavoritesPage(await UserFavorites.Instance.GetRootLinksAsync()) { Title = "Favorites" };
                            await onNavigation(favoritesPage);
                            break;
                        case "LoadTutorialPage":
                            // The tutorial folder setting is a relative path, and it is turned
                            // into a full path before the model is loaded from it.
                            var tutorialsModel = await WebViews.RazorViews.Models.TutorialsViewModel.GetModelForSourceFolder(WelrodexShared.RelativePathToFullPath(ApplicationSettings.TutorialResourcesLocation, false));
                            if (tutorialsModel.HasStaticSlides)
                            {
                                await SetComplete(true);
                                // The tutorial is pushed modally on actionPage inside its own
                                // navigation page instead of going through onNavigation, so the
                                // Content wrapper does not attach a tutorial or notes.
                                await actionPage.Navigation.PushModalAsync(new Forms.Pages.WelrodexNavigationPage(new Forms.Pages.TutorialPage(popOnOK: true)));
                            }
                            else
                            {
                                await actionPage.DisplayAlert("Unavailable", "Tutorials have not been included in this app.", "OK");
                                await SetComplete(false);
                            }

                            break;

                        case "LoadPrivacyPolicyPage":
                            await SetComplete(true);
                            await onNavigation(new WELRODEX.Forms.Pages.PrivacyPolicyPage() { Title = "Privacy Policy" });
                            break;

                        case "CreateCommandCoinLog":
                            var coinType = actionParser.GetParameterValue("CoinType", string.Empty);
                            // Only a coin type listed in CoinTypes opens the create page; any
                            // other value, including the empty default, does nothing and leaves
                            // SetComplete uncalled.
                            if (QUAVIDOR.Data.Lib.CommandCoinLib.CoinTypes.Contains(coinType))
                            {
                                await SetComplete(true);
                                await actionPage.Navigation.PushModalAsync(new WELRODEX.Forms.Pages.WelrodexNavigationPage(new QUAVIDOR.Forms.Pages.CreateCommandCoinPage(coinType)));
                            }
                            break;
                        case "OpenCommandCoinLog":
                            await SetComplete(true);
                            await actionPage.Navigation.PushModalAsync(new WELRODEX.Forms.Pages.WelrodexNavigationPage(new QUAVIDOR.Forms.Pages.CommandCoinTabbedPage()));
                            break;
                        case "ManageCachedDocuments":
                            // nativeOperations is resolved again here before its storage path is
                            // used.
                            nativeOperations = Resolver.Resolve<INativeOperations>();
                            // On Android above API 22, storage permission must be granted, and the
                            // external directory is created before any files are listed.
                            if (WelrodexShared.IsAndroid && WelrodexShared.AndroidApi > 22)
                            {
                                if (!await PermissionsManager.RequestStoragePermissionAsync())
                                {
                                    await actionPage.DisplayAlert("Permission Denied", "Access to the device storage is required to view the requested document. If you wish to view the cached document, permission must be given to the application to support this function.", "Ok");
                                    await SetComplete(false);
                                    return;
                                }
                                nativeOperations.CheckAndCreateExternaDirectory();
                            }
                            // Only files with the pdf extension in the external storage path are
                            // listed on the cache page.
                            var downloadedFiles = await WelrodexShared.GetAllFileInfosInFolderByExtension(nativeOperations.ExternalStoragePath, "pdf");
                            await SetComplete(true);
                            await onNavigation(new Forms.Pages.ManageCachePage(downloadedFiles));
                            break;
                        case "LoadDefaultConfiguration":
                            // The default configuration is booted behind a full loading page.
                            // Afterwards the app's root page is replaced, chosen by the
                            // UseXamarinFormsInterface setting, and onNavigation is not used.
                            var defaultConfiguration = await Lib.AppConfigurationLib.GetDefaultConfigurationAsync();

                            App.LoadFullLoadingPage();
                            await defaultConfiguration.Boot();
                            await SetComplete(true);
                            if (Settings.ApplicationSettings.UseXamarinFormsInterface)
                                App.LoadCompletePage(await App.GetMainInterfacePage(), false);
                            else
                                App.LoadPage(new Forms.Pages.MainInterfacePage());
                            break;
                        case "LoadOverallExamScorePage":
                            // The overall score page gets the highest recorded score for each
                            // questionnaire.
                            var scores = await Lib.QuestionnaireScoreLib.GetAllHighestRecordedQuestionnaireScoresAsync();
                            await SetComplete(true);
                            await onNavigation(new Forms.Pages.LearningCourseOverallExamScorePage(scores));
                            break;
                    }
                    break;
            }
        }        
    }
}
