// The Xamarin.Forms application: boots the installed configuration (or the install pages on a first run) and swaps the root page.
using System;
using System.Threading.Tasks;
using PCLStorage;
using WELRODEX.Abstractions;
using WELRODEX.Data.Lib;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Pages;
using WELRODEX.Installation;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using Xamarin.Forms;
using XLabs.Ioc;

namespace WELRODEX.Forms
{
    public class App : Application
    {
        /// <summary>
        /// FormEditWebView appends ".js" to this name and loads the file from the jquery folder of
        /// the install location.
        /// </summary>
        public static readonly string jQueryVersion = "jquery-1.11.3.min";
        public static readonly string jQueryMobileVersion = "jquery.mobile-1.4.5.min";
        public static readonly string jQueryMigrationAgent = "jquery-migrate-1.4.1.min";
        public static readonly bool IncludeJqeryMigrationAgent = false;

        public static App Instance { get; private set; }

        /// <summary>
        /// Boot assigns this on a first run and when MCM is off; FormEditWebView reads its install
        /// location, so it has to be set before a form page loads.
        /// </summary>
        public static AppInstaller installer;

        public static bool NextPageLoadIsComplete { get; set; }

        public EventHandler OnBackgroundEnter;
        public EventHandler OnBackgroundLeave;

        public App()
        {
            // Assigned first because every static page method goes through Instance, and Boot
            // calls them.
            Instance = this;
            // The loading page covers the boot; Boot runs without being awaited, since a
            // constructor cannot await.
            MainPage = new EmptyLoadingPage();
            Boot();
        }

        private async void Boot()
        {
            // A first run prepares the installer, shows the selection or disclaimer page and
            // stops, which skips everything below.
            if (!await AppIsInstalled())
            {
                installer = new LocalAppInstaller();
                await installer.InitializeAsync();
                // The configuration selection page needs both MCM and its setting; otherwise the
                // disclaimer comes first.
                LoadPage(ApplicationSettings.UseMCM && ApplicationSettings.UseConfigurationSelectionPage ? new InitializationSelectionPage() : (Page)new DisclaimerPage());
                return;
            }

            if (ApplicationSettings.UseMCM)
            {
                // With MCM, the last booted configuration runs its own Boot in place of styling
                // the app here.
                await (await AppConfigurationLib.GetLastBootedAppConfigurationAsync()).Boot();
            }
            else
            {
                installer = new LocalAppInstaller();
                await DynamicStyles.StyleApp();
            }

            // Checked in order: disclaimer, then tutorial, then role selection, then the main
            // interface, so an earlier step always shows before a later one.
            if (!UserSettings.DisclaimerIsAccepted)
            {
                LoadPage(new DisclaimerPage());
            }
            else if (ApplicationSettings.EnableTutorials && !UserSettings.TutorialViewedOnce && await WelrodexShared.TutorialsExist())
            {
                LoadPage(new TutorialPage { loadsMainViewOnExit = true });
            }
            else if (ApplicationSettings.FilterContentByRoles && ApplicationSettings.UseRoleSelectionPage && (string.IsNullOrEmpty(UserSettings.CurrentlySelectedRoleId) || Guid.Parse(UserSettings.CurrentlySelectedRoleId).Equals(Guid.Empty)))
            {
                LoadPage(new RoleSelectionPage());
            }
            else if (ApplicationSettings.UseXamarinFormsInterface)
            {
                // Shown without a navigation wrapper, and fromBootLoader stops it from keeping the
                // loading page as its Last.
                LoadCompletePage(await GetMainInterfacePage(), true);
            }
            else
            {
                LoadPage(new MainInterfacePage());
            }
        }

        public static async Task<bool> AppIsInstalled()
        {
            // Both the setting and the verification file must be present; when the setting is
            // false the file check is skipped.
            return UserSettings.AppIsInstalled
                && await FileSystem.Current.LocalStorage.CheckExistsAsync("installVerification") == ExistenceCheckResult.FileExists;
        }

        public static async Task<Page> GetMainInterfacePage()
        {
            ICustomFunctionality customFunctionality = Resolver.Resolve<ICustomFunctionality>();
            // A custom page from the resolved service comes first; a null service or a null page
            // falls through to the built-in master-detail pages.
            Page customPage = customFunctionality == null ? null : await customFunctionality.GetMainInterfacePage();
            if (customPage != null)
            {
                return customPage;
            }

            var categories = await CategoryLib.GetCategoriesAsync();
            if (await ApplicationSettings.GetAppTypeAsync() == ApplicationSettings.ApplicationType.LearningCourse)
            {
                return new LearningCourseMasterDetailPage(categories);
            }
            return new ReferenceMasterDetailPage(categories);
        }

        public static void LoadCompletePage(Page page, bool fromBootLoader = false)
        {
            // Keeps the outgoing page so PopCurrentPage can return to it, but only when both pages
            // are memory pages and differ.
            if (!fromBootLoader && page is INavigationMemoryPage memoryPage && Instance.MainPage is INavigationMemoryPage current && current != memoryPage)
            {
                memoryPage.Last = current;
            }
            Instance.MainPage = page;
        }

        public static void LoadPage(Page page)
        {
            // Unlike LoadCompletePage, the page is wrapped in a navigation page and keeps no Last.
            Instance.MainPage = new WelrodexNavigationPage(page);
        }

        public static void LoadFullLoadingPage()
        {
            Instance.MainPage = new EmptyLoadingPage();
        }

        public static bool PopCurrentPage()
        {
            // Returns false and leaves MainPage unchanged when the current page keeps no Last
            // page.
            if (!((Instance.MainPage as INavigationMemoryPage)?.Last is Page last))
            {
                return false;
            }
            Instance.MainPage = last;
            return true;
        }

        public static void UnloadMemoryPage(INavigationMemoryPage page)
        {
            if (page.Last is Page last)
            {
                Instance.MainPage = last;
            }
            // Last is cleared even when it held no Page.
            page.Last = null;
        }

        // A loading page swapped out before it was ever shown (a first start replaces it at once) takes its popup along.
        protected override void OnPropertyChanging(string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);
            // Runs before MainPage changes, so MainPage still holds the outgoing page here.
            if (propertyName == nameof(MainPage) && MainPage is EmptyLoadingPage loadingPage)
            {
                _ = loadingPage.DismissLoading();
            }
        }

        protected override void OnSleep()
        {
            // Raised when the app goes to sleep; OnResume raises the matching leave event.
            OnBackgroundEnter?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnResume()
        {
            OnBackgroundLeave?.Invoke(this, EventArgs.Empty);
        }
    }
}
