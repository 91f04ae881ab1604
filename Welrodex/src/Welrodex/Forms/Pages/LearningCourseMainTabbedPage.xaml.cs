/*
 * Builds and rebuilds the course tab bar. BuildTabs clears the tabs and adds them in order: Exit
 * when another interface lies beneath, a configurations tab on the default multi-configuration
 * menu, Course holding the given page, an optional course completion tab, Info, and an optional
 * Emergency tab. It then selects Course. The master page calls LoadCompletePage on every
 * navigation, so the tabs are rebuilt each time. Tab taps reach OnTabClick, and choosing Exit
 * either boots the default configuration and pops back, or releases the database path and pops the
 * current page.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration;

using XLabs.Ioc;

using WELRODEX.Data;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using WELRODEX.Dynamic;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using WELRODEX.WebViews;
using Page = Xamarin.Forms.Page;

namespace WELRODEX.Forms.Pages
{
    public partial class LearningCourseMainTabbedPage : WelrodexTabbedPage
    {
        /// <summary>
        /// Invoked at the end of each BuildTabs, after Course is selected and before DidBuildTabs
        /// becomes true.
        /// </summary>
        public Action OnTabsSetUp { get; set; }

        public Page CourseHomePage { get; set; }

        /// <summary>
        /// Null when built through the shorter constructors; LoadPage then rebuilds the tabs itself
        /// instead of going through the master.
        /// </summary>
        public LearningCourseMasterDetailPage Master { get; set; }

        /// <summary>
        /// Set when an exit tap is accepted, so repeated taps are ignored while the exit runs.
        /// </summary>
        bool _exitTabClickInProgress;

        /// <summary>
        /// False while BuildTabs runs and true once it finishes, so readers can tell a finished tab
        /// set from one being rebuilt.
        /// </summary>
        public bool DidBuildTabs;

        public LearningCourseMainTabbedPage()
            : this(null)
        {

        }

        public LearningCourseMainTabbedPage(Category emergencyCategory)
            : this(null, emergencyCategory)
        {

        }

        public LearningCourseMainTabbedPage(LearningCourseMasterDetailPage master, Category emergencyCategory)
        {
            InitializeComponent();

            this.Master = master;
            this.EmergencyCategory = emergencyCategory;

            // Starts with an empty placeholder Course page, which a later LoadCompletePage call
            // replaces.
            this.BuildTabs(new LearningCourseNavigationPage(new ContentPage()), emergencyCategory);

            if (DynamicStyles.LearningCourseTabBottomNavigation)
            {
                // On<Android> settings affect only Android; there the tab bar is placed at the
                // bottom.
                this.On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            }

            // Swiping between tabs is turned off on Android, so tabs change only by tapping.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetIsSwipePagingEnabled(this, false);
        }

        public async Task OnTabClick(Action onExitTabClickedNativeCall = null)
        {
            if (this.CurrentPage == null)
            {
                return;
            }

            // Only the Exit tab triggers any action here; other selected tabs fall through and
            // nothing happens.
            if (this.CurrentPage == ExitPage)
            {
                await OnExitTabClick(onExitTabClickedNativeCall);
            }
        }

        public async Task OnExitTabClick(Action onExitTabClickedNativeCall = null)
        {
            if (_exitTabClickInProgress)
            {
                return;
            }

            _exitTabClickInProgress = true;
            // The native callback runs once per accepted tap, before any exit work.
            onExitTabClickedNativeCall?.Invoke();

            // With multiple configurations, only a non-default configuration exits: it boots the
            // default one and then pops back. A default configuration only waits out the delay.
            // Without MCM, the database name is cleared, the interface count drops, and the
            // overriding database path is popped.
            if (ApplicationSettings.UseMCM)
            {
                if (!App.installer.Configuration.IsDefaultConfiguration)
                {
                    var defaultConfiguration = await AppConfigurationLib.GetDefaultConfigurationAsync();

                    // The full loading page is shown before the default configuration boots.
                    App.LoadFullLoadingPage();
                    await defaultConfiguration.Boot();
                    await PopConfiguration();
                }
            }
            else
            {
                DataAccess.DB_NAME = null;
                HtmlResourcesHelper.activeNumberOfInterfaces--;

                DataAccess.PopLasOverridingDbFilePath();

                if (ApplicationSettings.UseXamarinFormsInterface)
                {
                    App.PopCurrentPage();
                    _exitTabClickInProgress = true;
                    return;
                }
            }

            // The flag is released only after this delay, so taps made in that window are dropped.
            await Task.Delay(666);

            _exitTabClickInProgress = false;
        }

        private Page ExitPage { get; set; }

        private Page CoursePage { get; set; }

        private Page CompletionPage { get; set; }

        private Category EmergencyCategory { get; set; }

        /// <summary>
        /// Rebuilds every tab, so Info, completion and emergency pages are replaced by new
        /// instances on each load.
        /// </summary>
        public async Task LoadCompletePage(Page page)
        {
            this.BuildTabs(page);
            await Task.Run(() => { });
        }

        /// <summary>
        /// Goes through the master when there is one, so the page gets its menu-aware wrapper and
        /// the background handler cleanup; with no master, the page is wrapped here.
        /// </summary>
        public async Task LoadPage(Page page)
        {
            if (this.Master != null)
            {
                await this.Master.LoadPageIntoDetail(page);
            }
            else
            {
                await this.LoadCompletePage(new LearningCourseNavigationPage(page));
            }
        }

        void BuildTabs(Page mainPage)
        {
            BuildTabs(mainPage, EmergencyCategory);
        }

        void BuildTabs(Page mainPage, Category emergencyCategory)
        {
            DidBuildTabs = false;

            // Each build starts from an empty tab set; the old tab pages are discarded rather than
            // reused.
            this.Children?.Clear();

            // An Exit tab appears when more than one interface is counted or a non-default MCM
            // configuration is active. For example, a count of 2 gives Exit, while a count of 1
            // with the default configuration gives none.
            var mainMenuAlreadyOnBackStack = HtmlResourcesHelper.activeNumberOfInterfaces > 1 ||
                (ApplicationSettings.UseMCM && !App.installer.Configuration.IsDefaultConfiguration);
            if (mainMenuAlreadyOnBackStack)
            {
                ExitPage = new ContentPage { BackgroundColor = Color.Black };
                ExitPage.Title = "Exit";

                // Android takes the icon as a plain name, while other platforms get a full path
                // from RelativePathToFullPath; every tab below follows the same pattern.
                if (WelrodexShared.IsAndroid)
                {
                    ExitPage.Icon = DynamicStyles.LeaningCourseTabbedPageExitIcon;
                }
                else
                {
                    ExitPage.Icon = new FileImageSource
                    {
                        File = WelrodexShared.RelativePathToFullPath(DynamicStyles.LeaningCourseTabbedPageExitIcon)
                    };
                }

                this.Children.Add(ExitPage);
            }

            bool multipleConfigurationsInDevice = ApplicationSettings.UseMCM;
            var isMcmConfigurationMenu = multipleConfigurationsInDevice && App.installer.Configuration.IsDefaultConfiguration;
            // Because this needs no Exit tab, the Exit and configurations tabs never appear
            // together.
            if (!mainMenuAlreadyOnBackStack && isMcmConfigurationMenu)
            {
                var configurationPage = new WelrodexNavigationPage(new ContentPage()) { Title = ApplicationSettings.MCMConfigurationLabelPlural };

                if (WelrodexShared.IsAndroid)
                {
                    configurationPage.Icon = DynamicStyles.LeaningCourseTabbedPageConfigurationIcon;
                }
                else
                {
                    configurationPage.Icon = new FileImageSource
                    {
                        File = WelrodexShared.RelativePathToFullPath(DynamicStyles.LeaningCourseTabbedPageConfigurationIcon)
                    };
                }

                this.Children.Add(configurationPage);
            }

            CoursePage = mainPage;
            CoursePage.Title = "Course";

            if (WelrodexShared.IsAndroid)
            {
                CoursePage.Icon = DynamicStyles.LeaningCourseTabbedPageCourseIcon;
            }
            else
            {
                CoursePage.Icon = new FileImageSource
                {
                    File = WelrodexShared.RelativePathToFullPath(DynamicStyles.LeaningCourseTabbedPageCourseIcon)
                };
            }

            this.Children.Add(CoursePage);

            // The completion tab's content depends on the course info. No
            // CourseCompletionInfoDODID, including a null CurrentCourseInfo, gives the
            // incompletion page. A DODID with email enabled gives the results page built with
            // true. Otherwise the completion page is used.
            if (ApplicationSettings.EnableCourseCompletion)
            {
                Page page;
                if (string.IsNullOrEmpty(CourseCompletionInfo.CurrentCourseInfo?.CourseCompletionInfoDODID))
                {
                    page = new LearningCourseIncompletionPage();
                }
                else if (ApplicationSettings.EnableCourseCompletionEmail)
                {
                    page = new LearningCourseCompletionResultsPage(true);
                }
                else
                {
                    page = new LearningCourseCompletionPage();
                }
                CompletionPage = new WelrodexNavigationPage(page) { Title = "Complete Course" };

                if (WelrodexShared.IsAndroid)
                {
                    CompletionPage.Icon = DynamicStyles.LeaningCourseTabbedPageCompletionIcon;
                }
                else
                {
                    CompletionPage.Icon = new FileImageSource
                    {
                        File = WelrodexShared.RelativePathToFullPath(DynamicStyles.LeaningCourseTabbedPageCompletionIcon)
                    };
                }

                this.Children.Add(CompletionPage);
            }

            var aboutPage = new WelrodexNavigationPage(new LearningCourseAboutPage()) { Title = "Info" };

            if (WelrodexShared.IsAndroid)
            {
                aboutPage.Icon = DynamicStyles.LeaningCourseTabbedPageInfoIcon;
            }
            else
            {
                aboutPage.Icon = new FileImageSource
                {
                    File = WelrodexShared.RelativePathToFullPath(DynamicStyles.LeaningCourseTabbedPageInfoIcon)
                };
            }

            this.Children.Add(aboutPage);

            if (emergencyCategory != null)
            {
                var links = emergencyCategory.GetRootLinks();
                var emergencyContentPage = new LinkListPage(links)
                {
                    Title = "Emergency"
                };

                var emergencyPage = new WelrodexNavigationPage(emergencyContentPage);
                emergencyPage.Title = "Emergency";

                if (WelrodexShared.IsAndroid)
                {
                    // On Android the icon is only the file name of the category image, so
                    // "images/emergency.png" becomes "emergency.png"; other platforms use the
                    // whole value as the file source.
                    emergencyPage.Icon = Path.GetFileName(emergencyCategory.FullCategoryImageUrl);
                }
                else
                {
                    emergencyPage.Icon = new FileImageSource { File = emergencyCategory.FullCategoryImageUrl };
                }

                this.Children.Add(emergencyPage);
            }

            // Course is selected after every build, whichever tab was selected before.
            this.CurrentPage = CoursePage;

            this.OnTabsSetUp?.Invoke();

            this.DidBuildTabs = true;
        }

        /// <summary>
        /// Return path after the default configuration has booted. If the master's Last is set, the
        /// master is unloaded from memory. Otherwise, with the Forms interface, the main interface
        /// page is loaded afresh. Otherwise the current page is popped, and if nothing could be
        /// popped a new MainInterfacePage is loaded.
        /// </summary>
        protected async Task PopConfiguration()
        {
            if (this.Master?.Last != null)
            {
                App.UnloadMemoryPage(this.Master);
            }
            else if (ApplicationSettings.UseXamarinFormsInterface)
            {
                App.LoadCompletePage(await App.GetMainInterfacePage(), false);
            }
            else
            {
                if (!App.PopCurrentPage())
                {
                    App.LoadPage(new MainInterfacePage());
                }
            }
        }

        public void GoToCompletionPage()
        {
            // Does nothing until a build with course completion enabled has created the tab.
            if (this.CompletionPage != null)
            {
                this.CurrentPage = CompletionPage;
            }
        }

        public void GoToCoursePage()
        {
            // Does nothing before the first build has set CoursePage.
            if (this.CoursePage != null)
            {
                this.CurrentPage = CoursePage;
            }
        }
    }
}
