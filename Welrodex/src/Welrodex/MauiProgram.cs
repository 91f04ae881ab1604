/*
 * Builds the app's MauiApp. The builder chain sets App as the application and adds the community
 * toolkit, its media element, the Telerik controls and the handler that draws ContentWebView, and
 * MetroLog joins logging. The dependency container is then filled in three groups. The platform's
 * services are registered as shared instances, the app's content, generic, global-database and
 * TeldeNor services as singletons, and the view models mostly as transients. Pages and services
 * resolve all of these from the container that Build produces at the end.
 */
using CommunityToolkit.Maui;
using CommunityToolkit.Mvvm.Messaging;
using MetroLog.Maui;
using Microsoft.Extensions.Logging;
using Plugin.Maui.AppRating;
using Telerik.Maui.Controls.Compatibility;
using Welrodex.Controls.ContentWebView;
using Welrodex.FmsCalculator.ViewModels;
using Welrodex.Pages.LoadingPages;
using Welrodex.TeldeNor.ViewModels;
using Welrodex.ViewModels;
using Welrodex.ViewModels.AppConfigurations;
using Welrodex.ViewModels.CommandCoin;
using Welrodex.ViewModels.Development;
using Welrodex.ViewModels.Flyout;
using Welrodex.ViewModels.LearningCourse;
using Welrodex.ViewModels.Links;
using Welrodex.ViewModels.LoadingPages;
using Welrodex.ViewModels.QuestionnairePages;
using Welrodex.ViewModels.WebViews;

namespace Welrodex;

public static class MauiProgram
{
	public static MauiApp CreateMauiApp()
	{
		// The builder holds both the hosting setup and the service collection filled below;
		// nothing in the container is constructed until Build at the end.
		var builder = MauiApp.CreateBuilder();
		// UseMauiApp<App> names the application type the host creates, and the toolkit, media
		// element and Telerik extensions register their own handlers and services on the same
		// builder; AddHandler maps every ContentWebView to ContentWebViewHandler, so that control
		// renders through that handler.
		builder
			.UseMauiApp<App>()
			.UseMauiCommunityToolkit()
			.UseMauiCommunityToolkitMediaElement()
			.UseTelerik()
			.ConfigureMauiHandlers(handlers => handlers.AddHandler<ContentWebView, ContentWebViewHandler>());
		// Adds MetroLog as a logging provider, so every ILogger<T> resolved from the container,
		// such as the one AppConfigurationManagerPage takes, writes through it as well.
		builder.Logging.AddMetroLog();

		// The platform's services
		builder.Services.AddSingleton<IMessenger>(WeakReferenceMessenger.Default);
		// AddSingleton with an instance registers it under the argument's static type, here the
		// IAppInfo interface that AppInfo.Current is declared as, so consumers must ask for
		// IAppInfo; the container hands out this one object and, since it did not create it, does
		// not dispose it.
		builder.Services.AddSingleton(AppInfo.Current);
		builder.Services.AddSingleton(DeviceInfo.Current);
		// Like the lines around it, this exposes the platform default by its interface,
		// IConnectivity; the Wi-Fi check in AppConfigurationManagerPage reads Connectivity.Current
		// directly instead of resolving it.
		builder.Services.AddSingleton(Connectivity.Current);
		// Browser, Clipboard, Email, PhoneDialer, Launcher, Share and Sms follow with their
		// Default instances, each registered under the type its Default property is declared as.
		builder.Services.AddSingleton(Browser.Default);
		builder.Services.AddSingleton(Clipboard.Default);
		builder.Services.AddSingleton(Email.Default);
		builder.Services.AddSingleton(PhoneDialer.Default);
		builder.Services.AddSingleton(Launcher.Default);
		builder.Services.AddSingleton(Share.Default);
		builder.Services.AddSingleton(Sms.Default);
		// AppRating.Default is registered the same way, by the static type of that property.
		builder.Services.AddSingleton(AppRating.Default);
		// The file-system abstraction maps to the real FileSystem; the container builds one
		// instance on first request and shares it, so swapping the implementation for every
		// consumer means changing only this line.
		builder.Services.AddSingleton<System.IO.Abstractions.IFileSystem, System.IO.Abstractions.FileSystem>();

		// The app's services
		builder.Services.AddSingleton<Welrodex.FmsCalculator.Services.IFmsAppSettings, Welrodex.FmsCalculator.Services.FmsAppSettings>();
		// Every app service from here on is a singleton: the container creates it on its first
		// resolve and reuses it for the rest of the app's life, so any state it keeps is shared by
		// all pages and view models that receive it.
		builder.Services.AddSingleton<Welrodex.FmsCalculator.Services.IFmsBootService, Welrodex.FmsCalculator.Services.FmsBootService>();
		builder.Services.AddSingleton<Welrodex.FmsCalculator.Services.IFmsCutsDatabase, Welrodex.FmsCalculator.Services.FmsCutsDatabase>();
		builder.Services.AddSingleton<Welrodex.FmsCalculator.Services.IFmsCutsService, Welrodex.FmsCalculator.Services.FmsCutsService>();
		// INativeOperations resolves to NativeOperations, whose free-space, store-id and
		// background-run members are plain wrappers over platform APIs.
		builder.Services.AddSingleton<Welrodex.NativeOperations.INativeOperations, Welrodex.NativeOperations.NativeOperations>();
		// The learning-course navigation service and the general INavigationService are separate
		// types; AppConfigurationManagerPage uses the general one to open a configuration and its
		// details.
		builder.Services.AddSingleton<Welrodex.Navigation.ILearningCourseNavigationService, Welrodex.Navigation.LearningCourseNavigationService>();
		builder.Services.AddSingleton<Welrodex.Navigation.INavigationService, Welrodex.Navigation.NavigationService>();
		// The ContentDatabase group mostly pairs an interface in
		// Welrodex.Interfaces.ContentDatabase with the like-named class in
		// Welrodex.Services.ContentDatabase.
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IAppSettingsService, Welrodex.Services.ContentDatabase.AppSettingsService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.ICategoryService, Welrodex.Services.ContentDatabase.CategoryService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.ICommandService, Welrodex.Services.ContentDatabase.CommandService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IContentDatabaseAccessService, Welrodex.Services.ContentDatabase.ContentDatabaseAccessService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IContentLinkService, Welrodex.Services.ContentDatabase.ContentLinkService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IContentService, Welrodex.Services.ContentDatabase.ContentService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.ICourseCompletionInfoService, Welrodex.Services.ContentDatabase.CourseCompletionInfoService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IDocumentService, Welrodex.Services.ContentDatabase.DocumentService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IEmailService, Welrodex.Services.ContentDatabase.EmailService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IFavoriteService, Welrodex.Services.ContentDatabase.FavoriteService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IFormService, Welrodex.Services.ContentDatabase.FormService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IGlossaryEntryService, Welrodex.Services.ContentDatabase.GlossaryEntryService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IGlossaryService, Welrodex.Services.ContentDatabase.GlossaryService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IGroupService, Welrodex.Services.ContentDatabase.GroupService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IGroupingService, Welrodex.Services.ContentDatabase.GroupingService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IImageService, Welrodex.Services.ContentDatabase.ImageService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IInterfaceService, Welrodex.Services.ContentDatabase.InterfaceService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.ILinkService, Welrodex.Services.ContentDatabase.LinkService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.INotesService, Welrodex.Services.ContentDatabase.NotesService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IPageService, Welrodex.Services.ContentDatabase.PageService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IPhoneService, Welrodex.Services.ContentDatabase.PhoneService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IQuestionCategoryService, Welrodex.Services.ContentDatabase.QuestionCategoryService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IQuestionService, Welrodex.Services.ContentDatabase.QuestionService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IQuestionnaireAttemptService, Welrodex.Services.ContentDatabase.QuestionnaireAttemptService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IQuestionnaireAttemptStateService, Welrodex.Services.ContentDatabase.QuestionnaireAttemptStateService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IQuestionnaireQuestionCategoryService, Welrodex.Services.ContentDatabase.QuestionnaireQuestionCategoryService>();
		// This interface is declared in Welrodex.Services.ContentDatabase, not in the Interfaces
		// namespace of its neighbours, so a constructor asking for it needs that namespace.
		builder.Services.AddSingleton<Welrodex.Services.ContentDatabase.IQuestionnaireQuestionService, Welrodex.Services.ContentDatabase.QuestionnaireQuestionService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IQuestionnaireScoreService, Welrodex.Services.ContentDatabase.QuestionnaireScoreService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IQuestionnaireService, Welrodex.Services.ContentDatabase.QuestionnaireService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IRssFeedService, Welrodex.Services.ContentDatabase.RssFeedService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.ITutorialService, Welrodex.Services.ContentDatabase.TutorialService>();
		// IVideoService sits in Welrodex.Interfaces, while its implementation is the
		// ContentDatabase VideoService.
		builder.Services.AddSingleton<Welrodex.Interfaces.IVideoService, Welrodex.Services.ContentDatabase.VideoService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.ContentDatabase.IViewedContentService, Welrodex.Services.ContentDatabase.ViewedContentService>();
		// The generic group mixes interfaces from Welrodex.Interfaces.Generic with six declared in
		// Welrodex.Services.Generic: the configuration grouping, category navigation, database
		// support, installer, link navigation and support ticket services.
		builder.Services.AddSingleton<Welrodex.Interfaces.Generic.IAlertService, Welrodex.Services.Generic.AlertService>();
		builder.Services.AddSingleton<Welrodex.Services.Generic.IAppConfigurationGroupingService, Welrodex.Services.Generic.AppConfigurationGroupingService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.Generic.IAwsService, Welrodex.Services.Generic.AwsService>();
		builder.Services.AddSingleton<Welrodex.Services.Generic.ICategoryNavigationService, Welrodex.Services.Generic.CategoryNavigationService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.Generic.IConnectivityService, Welrodex.Services.Generic.ConnectivityService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.Generic.ICredentialsService, Welrodex.Services.Generic.CredentialsService>();
		builder.Services.AddSingleton<Welrodex.Services.Generic.IDatabaseSupportService, Welrodex.Services.Generic.DatabaseSupportService>();
		// The download queue is one shared instance; AppConfigurationManagerPage subscribes to its
		// StateChanged event while visible and reads each configuration's state from it, which
		// works because every page sees the same queue.
		builder.Services.AddSingleton<Welrodex.Interfaces.Generic.IDownloadQueueService, Welrodex.Services.Generic.DownloadQueueService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.Generic.IEmcmsService, Welrodex.Services.Generic.EmcmsService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.Generic.IFileAccessService, Welrodex.Services.Generic.FileAccessService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.Generic.IFileService, Welrodex.Services.Generic.FileService>();
		builder.Services.AddSingleton<Welrodex.Services.Generic.IInstallerService, Welrodex.Services.Generic.InstallerService>();
		builder.Services.AddSingleton<Welrodex.Services.Generic.ILinkNavigationService, Welrodex.Services.Generic.LinkNavigationService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.Generic.INotificationService, Welrodex.Services.Generic.NotificationService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.Generic.IRestService, Welrodex.Services.Generic.RestService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.Generic.IShareService, Welrodex.Services.Generic.ShareService>();
		builder.Services.AddSingleton<Welrodex.Services.Generic.ISupportTicketService, Welrodex.Services.Generic.SupportTicketService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.Generic.IWebViewHtmlService, Welrodex.Services.Generic.WebViewHtmlService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.Generic.IZipExtractorService, Welrodex.Services.Generic.ZipExtractorService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.GlobalDatabase.IAppConfigurationService, Welrodex.Services.GlobalDatabase.AppConfigurationService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.GlobalDatabase.ICommandCoinService, Welrodex.Services.GlobalDatabase.CommandCoinService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.GlobalDatabase.IFormInstanceService, Welrodex.Services.GlobalDatabase.FormInstanceService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.GlobalDatabase.IFormValueService, Welrodex.Services.GlobalDatabase.FormValueService>();
		builder.Services.AddSingleton<Welrodex.Interfaces.GlobalDatabase.IGlobalDatabaseAccessService, Welrodex.Services.GlobalDatabase.GlobalDatabaseAccessService>();
		// The TeldeNor services follow, each interface and class in the Welrodex.TeldeNor.Services
		// namespace.
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.IBackgroundService, Welrodex.TeldeNor.Services.BackgroundService>();
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.ICareerAreaService, Welrodex.TeldeNor.Services.CareerAreaService>();
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.ICareerService, Welrodex.TeldeNor.Services.CareerService>();
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.ICivEquivService, Welrodex.TeldeNor.Services.CivEquivService>();
		// This TeldeNor ICredentialService is a separate type from the generic ICredentialsService
		// registered above; the namespace decides which one a constructor receives.
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.ICredentialService, Welrodex.TeldeNor.Services.CredentialService>();
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.IDataFileService, Welrodex.TeldeNor.Services.DataFileService>();
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.IFedOccService, Welrodex.TeldeNor.Services.FedOccService>();
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.IInDemandService, Welrodex.TeldeNor.Services.InDemandService>();
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.IJobService, Welrodex.TeldeNor.Services.JobService>();
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.IMocService, Welrodex.TeldeNor.Services.MocService>();
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.IMscService, Welrodex.TeldeNor.Services.MscService>();
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.IRelatedSiteService, Welrodex.TeldeNor.Services.RelatedSiteService>();
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.ITeldeNorDatabaseService, Welrodex.TeldeNor.Services.TeldeNorDatabaseService>();
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.ITeldeNorDocumentService, Welrodex.TeldeNor.Services.TeldeNorDocumentService>();
		builder.Services.AddSingleton<Welrodex.TeldeNor.Services.IUsmapService, Welrodex.TeldeNor.Services.UsmapService>();
		// View models
		builder.Services.AddTransient<ViewModelBase>();
		// Each resolve of IContentWebViewClientHandler gets a new handler, so handlers resolved
		// for different web views are never the same object.
		builder.Services.AddTransient<IContentWebViewClientHandler, ContentWebViewClientHandler>();
		// View models are registered by their concrete class and are transient: each page that
		// resolves one gets a fresh instance, so nothing it held survives leaving the page and
		// coming back, though a transient resolved into a singleton lives as long as that
		// singleton.
		builder.Services.AddTransient<FlyoutPageBaseViewModel>();
		builder.Services.AddTransient<FlyoutPageMenuViewModel>();
		builder.Services.AddTransient<LinkListPageViewModel>();
		builder.Services.AddTransient<InitializationPageViewModel>();
		builder.Services.AddTransient<InitializationSelectionPageViewModel>();
		builder.Services.AddTransient<VersionPageViewModel>();
		builder.Services.AddTransient<PreferencesPageViewModel>();
		builder.Services.AddTransient<RssFeedPageViewModel>();
		builder.Services.AddTransient<TutorialPageViewModel>();
		builder.Services.AddTransient<VideoPageViewModel>();
		builder.Services.AddTransient<GenericInterfacePageViewModel>();
		builder.Services.AddTransient<AppConfigurationDetailPageViewModel>();
		builder.Services.AddTransient<AppSettingsPageViewModel>();
		builder.Services.AddTransient<DemoPageViewModel>();
		builder.Services.AddTransient<SystemLogPageViewModel>();
		builder.Services.AddTransient<CommandCoinDetailsPageViewModel>();
		builder.Services.AddTransient<CommandCoinTabbedPageViewModel>();
		builder.Services.AddTransient<CommandCoinListViewPageViewModel>();
		builder.Services.AddTransient<QuestionnaireQuestionsPageViewModel>();
		builder.Services.AddTransient<QuestionnaireAttemptReviewPageViewModel>();
		builder.Services.AddTransient<OverallExamScorePageViewModel>();
		builder.Services.AddTransient<CourseCompletionPageViewModel>();
		builder.Services.AddTransient<HistoryGraphPageViewModel>();
		builder.Services.AddTransient<PieChatPageViewModel>();
		builder.Services.AddTransient<MocTabbedPageViewModel>();
		builder.Services.AddTransient<MscPageViewModel>();
		builder.Services.AddTransient<MocGeneralPageViewModel>();
		builder.Services.AddTransient<MocCredentialsPageViewModel>();
		builder.Services.AddTransient<MocApprenticeshipsPageViewModel>();
		builder.Services.AddTransient<MocDocumentsPageViewModel>();
		builder.Services.AddTransient<MocOccupationsPageViewModel>();
		builder.Services.AddTransient<CareerAreaPageViewModel>();
		builder.Services.AddTransient<CareerAreaCredentialPageViewModel>();
		builder.Services.AddTransient<CredentialPageViewModel>();
		builder.Services.AddTransient<FedOccPageViewModel>();
		builder.Services.AddTransient<CourseTabbedPageViewModel>();
		// One for a form's flyout (drafts) and its page, which each resolve it.
		builder.Services.AddSingleton<FormPageViewModel>();
		// AddTransientPopup from CommunityToolkit.Maui registers the popup and its view model
		// together, both transient, so each resolve of the popup yields a new pair.
		builder.Services.AddTransientPopup<BusyIndicatorPage, BusyIndicatorPageViewModel>();
		builder.Services.AddTransientPopup<LoadingPopUpPage, LoadingPopUpPageViewModel>();

		// Build freezes the container: registrations added to builder.Services after this line
		// have no effect on the returned app.
		return builder.Build();
	}
}
