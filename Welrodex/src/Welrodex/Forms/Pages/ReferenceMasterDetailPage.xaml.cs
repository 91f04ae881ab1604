/*
 * Hosts the reference menu in the master pane and the chosen pages in the detail pane. The
 * constructor gets the master from GetMasterPage, which wires its navigation to
 * LoadPageIntoDetail, and then picks the first detail: the instructions page when a help location
 * is set, otherwise a blank page whose real content is launched on first appearance, or a link
 * list for the first category. LoadPageIntoDetail may show a tutorial modally, then wraps the page
 * in a navigation page unless App.NextPageLoadIsComplete says to use it as it is.
 * LoadCompletePageIntoDetail detaches the background-event handlers before swapping the detail.
 * The back button pops the detail stack, opens the menu, or exits the app.
 */
using WELRODEX.Abstractions;
using WELRODEX.WebViews;
using WELRODEX.Dynamic;
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;
using Xamarin.Forms.Xaml;
using WELRODEX.Data.Lib;
using WELRODEX.Settings;
using XLabs.Ioc;
using System.Collections.Generic;
using WELRODEX.Data.Models;

namespace WELRODEX.Forms.Pages
{
    public partial class ReferenceMasterDetailPage : WelrodexMasterDetailPage
    {

        /// <summary>
        /// Holds the deferred launch of the first category's content; OnAppearing runs it once and
        /// then clears it.
        /// </summary>
        private Func<Task> cachedOnAppearAction = null;

        public ReferenceMasterDetailPage() : this(null) { }

        public ReferenceMasterDetailPage(List<Category> categories)
        {
            InitializeComponent();

            // The master is built before the detail, and settings decide whether the menu starts
            // open and how it behaves.
            this.Master = GetMasterPage(categories);
            this.IsPresented = ApplicationSettings.StartMasterDetailInterfaceOpen;
            this.MasterBehavior = ApplicationSettings.MasterDetailBehavior;

            // iOS gets 20 units of top padding, Android none, and other platforms keep the
            // default.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    this.Padding = new Thickness(0, 0, 0, 0);
                    break;
                case Device.iOS:
                    this.Padding = new Thickness(0, 20, 0, 0);
                    break;
                default:
                    break;
            }

            StatusBarBackgroundColor = DynamicStyles.ReferenceMasterDetailPageStatusbarBackgroundColor;
            if (DynamicStyles.ReferenceMasterDetailPageStatusbarTheme == DynamicStyles.StatusBarTheme.Light)
            {
                StatusBarTextColor = StatusBarTextColorStyle.Light;
            }
            else
            {
                StatusBarTextColor = StatusBarTextColorStyle.Default;
            }

            // Adds this shell to the shared helper's count of active interfaces.
            HtmlResourcesHelper.activeNumberOfInterfaces++;

            //If the help page location is populated, set the detail page to that
            if (!string.IsNullOrEmpty(ApplicationSettings.HelpPageLocation))
            {
                WelrodexSettingsBasePage infoPage = new InstructionsPage() { Title = ApplicationSettings.HelpPageTitle };
                this.Detail = new WelrodexNavigationPage(infoPage);
            }
            //Otherwise set to our reference pages the content of the children category objects if they are present.
            else
            {
                if (categories != null && categories.Count > 0)
                {
                    // Only the first category decides the initial detail page.
                    Category topCategory = categories[0];
                    Content singleContent = topCategory.GetSingleContent();

                    // A first category with no command, auto-launch on and a single VIDEO content
                    // takes the deferred path; the same category with any other content type, or
                    // with auto-launch off, gets a link list instead.
                    if(!string.IsNullOrEmpty(topCategory.CategoryCommand) || (singleContent != null && topCategory.CategoryAutoLaunch && (singleContent.ContentType == "IMAGE" || singleContent.ContentType == "PAGE" || singleContent.ContentType == "QUESTIONNAIRE" || singleContent.ContentType == "RSSFEED" || singleContent.ContentType == "VIDEO")))
                    {
                        // If a command is detected or the category has a single content and autolaunch is set on the parent category item
                        // create a blank page and set the action to load the single child category.  
                        cachedOnAppearAction = async () =>
                        {
                            // This runs from OnAppearing rather than in the constructor, and feeds
                            // the first child link's page into LoadPageIntoDetail.
                            await topCategory.GetFirstChildLink().OnClick(LoadPageIntoDetail);
                        };

                        // A blank placeholder stays in the detail pane until the deferred action
                        // replaces it.
                        this.Detail = new WelrodexNavigationPage(new ContentPage());
                    }
                    else
                    {
                        // Create a page that has the links for the category that is selected.  Only do this if there is a list of Content objects AND
                        // content is not required to be set; in this scenario the content would be the contents for the category object selected.
                        LinkListPage linkListPage = new LinkListPage(categories[0].GetRootLinks(), categories[0].CategoryShowChildrenSubtitles) { Title = categories[0].CategoryTitle };
                        this.Detail = new WelrodexNavigationPage(linkListPage);
                    }
                }
                else
                {
                    // With no categories the detail is a blank page inside a navigation page.
                    this.Detail = new WelrodexNavigationPage(new ContentPage());
                }
            }

        }

        /// <summary>
        /// The legacy setting chooses the list menu over the accordion; both send navigation to
        /// LoadPageIntoDetail.
        /// </summary>
        protected virtual ReferenceMasterPage GetMasterPage(List<Category> categories)
        {
            if (ApplicationSettings.UseLegacyReferenceMasterMenu)
            {
                return new ReferenceMasterPage(categories) { OnMasterNavigation = LoadPageIntoDetail };
            }
            else
            {
                return new ReferenceAccordionMasterPage(categories) { OnMasterNavigation = LoadPageIntoDetail };
            }
        }

        protected override bool OnBackButtonPressed()
        {            
            // Only an exact WelrodexNavigationPage gets the stack check; any other detail,
            // including a subclass, goes straight to the menu-or-exit branches.
            if(this.Detail.GetType() == typeof(WelrodexNavigationPage))
            {
                // With more than one page stacked, the base handler pops; otherwise back opens the
                // menu first, and a press while the menu is open exits the app, after a
                // confirmation if the setting asks for one.
                if(((WelrodexNavigationPage)this.Detail).Navigation.NavigationStack.Count > 1)
                {
                    return base.OnBackButtonPressed();
                }
                if(!IsPresented)
                {
                    IsPresented = true;
                }
                else if (ApplicationSettings.ShowBackButtonExitWarning)
                {
                    // The confirmation is queued on the main thread and answered after this method
                    // has already returned true, so the system never handles the press itself.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (await this.DisplayAlert("Exiting App", "Are you sure you want to exit the application?", "Yes", "No"))
                        {
                            Resolver.Resolve<INativeOperations>().KillApp();
                        }
                    });
                }
                else
                {
                    Resolver.Resolve<INativeOperations>().KillApp();
                }
            }
            else if (!IsPresented)
            {
                IsPresented = true;
            }
            else if (ApplicationSettings.ShowBackButtonExitWarning)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await this.DisplayAlert("Exiting App", "Are you sure you want to exit the application?", "Yes", "No"))
                    {
                        Resolver.Resolve<INativeOperations>().KillApp();
                    }
                });
            }
            else
            {
                Resolver.Resolve<INativeOperations>().KillApp();
            }            

            // Every path that does not defer to the base handler consumes the press.
            return true;
        }

        /// <summary>
        /// This is required because loading the HTML declaration in the 
        /// constructor will fail with if traffic light bar is active with:
        /// Xamarin.Forms.Platform.iOS.Platform:
        /// Error attaching webview: The navigation bar subview is not found
        /// if the navigation bar is found.
        /// </summary>
        protected override async void OnAppearing()
        {
            // Because the field is cleared after the action runs, later appearances of this page
            // do nothing extra.
            base.OnAppearing();

            // Check to see if this page appeared before.
            if (cachedOnAppearAction != null)
            {
                // Perform the cached action
                await cachedOnAppearAction();

                // Null out the cached action after it's been performed.
                cachedOnAppearAction = null;
            }
        }

        protected async Task LoadCompletePageIntoDetail(Page page)
        {
            // Every handler on the app's background enter and leave events is removed, so none
            // attached before the swap stays subscribed.
            if (App.Instance.OnBackgroundEnter != null)
            {
                foreach (var del in App.Instance.OnBackgroundEnter.GetInvocationList())
                {
                    App.Instance.OnBackgroundEnter -= (EventHandler)del;
                }
            }
            if (App.Instance.OnBackgroundLeave != null)
            {
                foreach (var del in App.Instance.OnBackgroundLeave.GetInvocationList())
                {
                    App.Instance.OnBackgroundLeave -= (EventHandler)del;
                }
            }

            // The detail is replaced and the menu is closed so the new page is visible.
            this.Detail = page;
            this.IsPresented = false;

            await Task.Run(() =>
            {
            });
        }

        protected async Task LoadPageIntoDetail(Page page)
        {
            // IsAssignableFrom means BackgroundImagePage and any subclass of it qualify for the
            // tutorial check.
            if (typeof(BackgroundImagePage).GetTypeInfo().IsAssignableFrom(page.GetType().GetTypeInfo()))
            {
                if (((BackgroundImagePage)page).Tutorial != null && !((BackgroundImagePage)page).Tutorial.TutorialIsViewed)
                {
                    // An unviewed tutorial is pushed modally; the detail swap goes on once the
                    // push completes, so the page loads beneath the tutorial.
                    await Navigation.PushModalAsync(new TutorialPage(((BackgroundImagePage)page).Tutorial));
                }
            }
            
            // When the flag is set, the page becomes the whole detail with no navigation wrapper
            // and no menu toggle.
            if (App.NextPageLoadIsComplete)
            {
                await LoadCompletePageIntoDetail(page);
                return;
            }

            // The wrapper's menu button toggles the master pane open and closed.
            await LoadCompletePageIntoDetail(new WelrodexNavigationPage(page) { OnMenuItemClicked = () =>
            {
                this.IsPresented = !this.IsPresented;
            }});
        }
    }
}
