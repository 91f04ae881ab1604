/*
 * Builds the course shell: a side menu, which is either a supplied link list page or a topics page
 * wrapped in a navigation page, beside a tabbed detail area. Every menu choice goes through
 * LoadPageIntoDetail. That method wraps the page in a LearningCourseNavigationPage and passes it
 * to LoadCompletePageIntoDetail, which clears background lifecycle handlers, rebuilds the tabs
 * around the page and closes the menu. The constructor picks the first detail page: the help page,
 * a first-category link launched on the next OnAppearing, or an About page. The first appearance
 * also offers to resume a questionnaire that is still in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    public partial class LearningCourseMasterDetailPage : WelrodexMasterDetailPage
    {
        /// <summary>
        /// Set by the constructor when the first category should launch on its own. The next
        /// OnAppearing awaits it and then clears it, so the link opens once and only after the page
        /// is shown.
        /// </summary>
        Func<Task> cachedOnAppearAction;

        /// <summary>
        /// Static and shared by all instances; each new course page resets it to null in its
        /// constructor.
        /// </summary>
        public static Link RootDetailPresentedLink { get; set; }

        public static EventHandler OnLinkViewedPropertiesRefresh;

        /// <summary>
        /// The cast holds because the constructor always assigns a LearningCourseMainTabbedPage to
        /// Detail; any other Detail type would make this throw InvalidCastException.
        /// </summary>
        LearningCourseMainTabbedPage TabbedDetail { get { return (LearningCourseMainTabbedPage)this.Detail; } }

        /// <summary>
        /// Refers to the most recently constructed instance; this code assigns it and never clears
        /// it.
        /// </summary>
        public static LearningCourseMasterDetailPage Instance { get; private set; }

        public LearningCourseMasterDetailPage()
            : this(null)
        {

        }

        public LearningCourseMasterDetailPage(List<Category> categories)
            : this(categories, null)
        {

        }

        public LearningCourseMasterDetailPage(List<Category> categories, LinkListPage initialCategoryLinksPage)
        {
            InitializeComponent();

            Instance = this;

            Page masterPage;
            if (initialCategoryLinksPage != null)
            {
                // Menu taps on the supplied page now go through LoadPageIntoDetail, the same route
                // the topics page below uses.
                initialCategoryLinksPage.OnMasterNavigation = LoadPageIntoDetail;
                initialCategoryLinksPage.UseCompleteLoadForContent = true;

                if (!string.IsNullOrEmpty(DynamicStyles.LearningCourseMasterBackgroundImagePath))
                {
                    initialCategoryLinksPage.BackgroundImageSource = new FileImageSource
                    {
                        File = WelrodexShared.RelativePathToFullPath(DynamicStyles.LearningCourseMasterBackgroundImagePath)
                    };
                }

                masterPage = initialCategoryLinksPage;
            }
            else
            {
                masterPage = new LearningCourseMasterTopicsPage(categories)
                {
                    OnMasterNavigation = LoadPageIntoDetail
                };
            }

            this.Master = new WelrodexNavigationPage(masterPage)
            {
                Title = "Topics",
                Icon = new FileImageSource
                {
                    File = WelrodexShared.IsAndroid ? DynamicStyles.MainNavigationPageIconImage : WelrodexShared.RelativePathToFullPath(DynamicStyles.MainNavigationPageIconImage, false)
                }
            };

            this.IsPresented = ApplicationSettings.StartMasterDetailInterfaceOpen;
            this.MasterBehavior = ApplicationSettings.MasterDetailBehavior;

            // The emergency category is matched on its trimmed, lower-cased title, so " Emergency
            // " matches; the first match wins. A null categories list passes null, and the tabbed
            // page then builds no Emergency tab.
            var tabbedDetail = new LearningCourseMainTabbedPage(this, categories?.Where(x => x.CategoryTitle.ToLower().Trim() == "emergency").FirstOrDefault());
            this.Detail = tabbedDetail;

            RootDetailPresentedLink = null;

            // Only Android and iOS get explicit padding; other platforms keep the default.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    this.Padding = new Thickness(0, 0, 0, 0);
                    break;
                case Device.iOS:
                    this.Padding = new Thickness(0, 20, 0, 0);
                    break;
            }

            // The tabbed page shares this counter: BuildTabs adds an Exit tab when it is above 1,
            // and the non-MCM exit path decrements it.
            HtmlResourcesHelper.activeNumberOfInterfaces++;

            // The first detail page is chosen in priority order: the help page, then the
            // auto-launched first category, then the About page.
            if (!string.IsNullOrEmpty(ApplicationSettings.HelpPageLocation))
            {
                var courseInstructionsPage = new LearningCourseGenericInterfacePage(ApplicationSettings.HelpPageLocation)
                {
                    Title = ApplicationSettings.HelpPageTitle
                };

                // Kept as CourseHomePage so GoToCourseHomePage can return to it later.
                tabbedDetail.CourseHomePage = courseInstructionsPage;

                // Posted to the main thread, so the load runs after the constructor has returned.
                Device.BeginInvokeOnMainThread(async () => await this.LoadPageIntoDetail(courseInstructionsPage));
            }
            else if (categories != null && categories.Count > 0)
            {
                var topCategory = categories[0];
                var singleContent = topCategory.GetSingleContent();
                // Launch the first link when the category has a command, or when it is marked
                // auto-launch and its single content is one of the five listed types. For example,
                // AutoLaunch with "VIDEO" qualifies, while AutoLaunch with any other type falls
                // through to the About page.
                if (!string.IsNullOrEmpty(topCategory.CategoryCommand) ||
                    (singleContent != null &&
                    topCategory.CategoryAutoLaunch &&
                    (singleContent.ContentType == "IMAGE" ||
                    singleContent.ContentType == "PAGE" ||
                    singleContent.ContentType == "QUESTIONNAIRE" ||
                    singleContent.ContentType == "RSSFEED" ||
                    singleContent.ContentType == "VIDEO")))
                {
                    // Held until OnAppearing instead of being posted now, so the click is awaited
                    // there.
                    cachedOnAppearAction = async () => await topCategory.GetFirstChildLink().OnClick(LoadPageIntoDetail);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => await this.LoadPageIntoDetail(new AboutPage()));
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () => await this.LoadPageIntoDetail(new AboutPage()));
            }
        }

        /// <summary>
        /// Limits the resume prompt to one per instance, even though OnAppearing runs each time the
        /// page returns to view.
        /// </summary>
        bool hasPromptedForQuestionnaireState;

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (cachedOnAppearAction != null)
            {
                await cachedOnAppearAction();
                cachedOnAppearAction = null;
            }

            this.IsBusy = true;
            this.IsBusy = false;

            if (!hasPromptedForQuestionnaireState)
            {
                // Set before the await, so an OnAppearing that runs during the state lookup does
                // not prompt a second time.
                hasPromptedForQuestionnaireState = true;
                var lastState = await QuestionnaireAttemptStateLib.GetLastStateInProgress();
                if (lastState != null)
                {
                    await lastState.PromtAndTryToResume(this, LoadPageIntoDetail, false);
                }
            }
        }

        /// <summary>
        /// Every background enter/leave handler is removed before the swap, so earlier pages stop
        /// getting background lifecycle calls. Then the tabs are rebuilt with the page as the
        /// Course tab, and the menu is closed.
        /// </summary>
        public async Task LoadCompletePageIntoDetail(Page page)
        {
            if (App.Instance.OnBackgroundEnter != null)
            {
                // GetInvocationList returns a snapshot array, so handlers can be removed from the
                // event while this loop runs.
                foreach (var handler in App.Instance.OnBackgroundEnter.GetInvocationList())
                {
                    App.Instance.OnBackgroundEnter -= (EventHandler)handler;
                }
            }

            if (App.Instance.OnBackgroundLeave != null)
            {
                foreach (var handler in App.Instance.OnBackgroundLeave.GetInvocationList())
                {
                    App.Instance.OnBackgroundLeave -= (EventHandler)handler;
                }
            }

            await this.TabbedDetail.LoadCompletePage(page);
            this.IsPresented = false;
        }

        public async Task LoadPageIntoDetail(Page page)
        {
            // we always want the course nav page to load it's next page in a different way
            //  (remove background lifecycle calls and go back to first page)
            if (App.NextPageLoadIsComplete)
            {
                await this.LoadCompletePageIntoDetail(page);
                return;
            }

            // The wrapper's menu button toggles IsPresented, which opens or closes the side menu.
            await this.LoadCompletePageIntoDetail(new LearningCourseNavigationPage(page)
            {
                OnMenuItemClicked = () => IsPresented = !IsPresented
            });
        }

        public async Task GoToCourseHomePage()
        {
            // Does nothing when no help page was set up in the constructor.
            if (TabbedDetail?.CourseHomePage == null)
            {
                return;
            }

            await this.LoadPageIntoDetail(TabbedDetail.CourseHomePage);

            TabbedDetail.GoToCoursePage();
        }
    }
}
