/*
 * Shows a list of links, with an optional notes web view, and navigates when one is picked. The
 * constructor sets display flags on each link, builds its cache, drops hidden links and switches
 * between the results and no-results areas; the LinkList setter repeats that switch for later
 * assignments. While visible, the page listens to a static event and refreshes each link's
 * viewed-tracking properties. Both list and accordion selections go through ExecuteLinkSelected.
 * It sets the shared root detail link, enforces lock and sequential rules, shows the loading popup
 * and calls the link's OnClick with a callback that picks how to navigate. When blocked or
 * failing, it restores the previous root detail link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using WELRODEX.Abstractions;
using WELRODEX.Data.Models;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Components;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using Xamarin.Forms;
using Page = Xamarin.Forms.Page;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
	public partial class LinkListPage : GenericInterfacePage
	{
        /// <summary>
        /// One-way and null by default. A binding writes through SetValue directly, so it skips the
        /// visibility switch in the CLR setter below.
        /// </summary>
        public static readonly BindableProperty LinkListProperty = BindableProperty.Create(
            propertyName: "LinkList",
            returnType: typeof(IList<Link>),
            declaringType: typeof(LinkListPage),
            defaultValue: default(IList<Link>),
            defaultBindingMode: BindingMode.OneWay);

        public IList<Link> LinkList
        {
            get { return (IList<Link>)GetValue(LinkListProperty); }
            set
            {
                SetValue(LinkListProperty, value);
                // Null or empty shows the no-results area. If the constructor filters out every
                // link as hidden, the empty list set here overrides the results area it had just
                // shown.
                if (value == null || value.Count <= 0)
                {
                    ResultsArea.IsVisible = false;
                    NoResultsArea.IsVisible = true;
                }
                else
                {
                    ResultsArea.IsVisible = true;
                    NoResultsArea.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Copied onto each selected link and called to navigate through the master page.
        /// </summary>
        public Func<Page, Task> OnMasterNavigation { get; set; }

        /// <summary>
        /// Set to true on nested link list pages pushed from a complete-load section, so their own
        /// selections follow the same rules.
        /// </summary>
        public bool UseCompleteLoadForContent { get; set; }

        protected override InterfaceWebView WebView => NotesWebView;

	    /// <summary>
	    /// Skips the first size allocation; after that, iOS reloads the notes web view on every
	    /// size change, while other platforms reload it on orientation change.
	    /// </summary>
	    private bool _sizedOnce = false;

            /// <summary>
            /// Every overload chains to the last one, with an empty notes source and false flags by
            /// default. An empty notes source hides the notes web view.
            /// </summary>
            public LinkListPage() : this(null) { }
            public LinkListPage(List<Link> linkList) : this(linkList, string.Empty) { }
            public LinkListPage(List<Link> linkList, string notesSource) : this(linkList, notesSource, false, false) { }
            public LinkListPage(List<Link> linkList, bool showLinkSubtitles) : this(linkList, string.Empty, false, showLinkSubtitles) { }
            public LinkListPage(List<Link> linkList, bool preventTextCenterAlignment, bool showLinkSubtitles) : this(linkList, string.Empty, preventTextCenterAlignment, showLinkSubtitles) { }
            public LinkListPage(List<Link> linkList, string notesSource, bool preventTextCenterAlignment, bool showLinkSubtitles) : base(notesSource)
            {
                InitializeComponent();

                // Bindings in the page's XAML resolve against the page itself, such as LinkList.
                this.BindingContext = this;

                NotesWebView.IsVisible = !string.IsNullOrEmpty(notesSource);

                if (linkList == null || linkList.Count <= 0)
                {
                    ResultsArea.IsVisible = false;
                    NoResultsArea.IsVisible = true;
                }
                else
                {
                    ResultsArea.IsVisible = true;
                    NoResultsArea.IsVisible = false;
                    // Flags and caches are set on every link, hidden ones included, before the
                    // hidden ones are filtered out.
                    foreach (Link link in linkList)
                    {
                        link.ShowSubtitle = showLinkSubtitles;
                        link.PreventCenterAlignment = preventTextCenterAlignment;
                        link.BuildCache();
                    }

                    linkList = linkList.Where(link => link.LinkIsHidden == false).ToList();
                    LinkList = linkList;
                }

                SetUpNavBar();
            }

        protected override async void OnAppearing()
        {
            // Subscribes on appearing and unsubscribes on disappearing, so the static event
            // reaches this page only while it is shown. The immediate call picks up anything
            // marked viewed while the page was away.
            LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh += RefreshAllViewedLinkProperties;
            RefreshAllViewedLinkProperties(null, null);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh -= RefreshAllViewedLinkProperties;
        }
        protected override async void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The first allocation only sets the flag.
            if (!_sizedOnce)
            {
                _sizedOnce = true;
            }
            else
            {
                if (WelrodexShared.IsIOS)
                {
                    await NotesWebView.Reload();
                }
            }
        }

        protected override async void OnOrientationChange()
        {
            base.OnOrientationChange();
            if (!WelrodexShared.IsIOS)
            {
                await NotesWebView.Reload();
            }
        }

        protected void RefreshAllViewedLinkProperties(object sender, EventArgs args)
        {
            // The refresh is posted to the main thread, and it does nothing when viewed tracking
            // is off or there is no list.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (ApplicationSettings.EnableViewedContentTracking && LinkList != null)
                {
                    foreach (Link link in LinkList)
                    {
                        link.RefreshTrackingViewProperties(true);
                    }
                }
            });
        }

        protected async void OnAccordionLinkSelected(object sender, AccordionCellViewSelectionArgs e)
        {
            // Clearing the accordion's selection afterwards lets the same item be picked again.
            await ExecuteLinkSelected((Link)e.Context);

            ((Accordion)sender).SelectedItem = null;
        }

        protected async void OnLinkSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, which ends here.
            if (e.SelectedItem == null)
            {
                return;
            }

            var senderListView = (ListView)sender;
            var selectedLink = (Link)senderListView.SelectedItem;
            // The selection is cleared before the await, so the same row can be tapped again.
            senderListView.SelectedItem = null;

            await ExecuteLinkSelected(selectedLink);
        }

        private async Task ExecuteLinkSelected(Link selectedLink)
        {
            //Set the page to navigate
            selectedLink.OnMasterNavigation = OnMasterNavigation;
            //Save Root Detail link so we can override if we redirect to another rootdetail link
            Link originalRootDetailPresentedLink = LearningCourseMasterDetailPage.RootDetailPresentedLink;
            Benchmark benchmark = new Benchmark("ExecuteLinkSelected");

            // The new link is published before the checks and OnClick. Every path that does not
            // reach a new root page puts the saved link back.
            LearningCourseMasterDetailPage.RootDetailPresentedLink = selectedLink;

            try
            {
                //Check if sequential navigation and viewed tracking is enforced
                if (selectedLink.IsLocked
                    || (ApplicationSettings.EnableViewedContentTracking && !selectedLink.BlockViewedTracking()))
                {
                    // A locked link is always blocked. Otherwise, with tracking on and the link
                    // not exempt, CanNavigateSequentially decides; with tracking off, an unlocked
                    // link skips the check.
                    if (selectedLink.IsLocked || !await selectedLink.CanNavigateSequentially())
                    {
                        //Put back original rootDetail link, we aren't going to navigate to a new link
                        LearningCourseMasterDetailPage.RootDetailPresentedLink = originalRootDetailPresentedLink;
                        // Uses the link's own message when set, else the app-wide default.
                        var message = (!string.IsNullOrEmpty(selectedLink.LinkNavigationPreventionMessage))
                            ? selectedLink.LinkNavigationPreventionMessage
                            : ApplicationSettings.DefaultNavigationPreventionMessage;
                        await DisplayAlert("Navigation Blocked", message, "Ok");
                        return;
                    }
                }

                // Run spinning wheel on
                await SetIsLoadingAsync(true, false);
                benchmark.Report("before onCLick");
                await selectedLink.OnClick(
                    async arg =>
                    {
                        benchmark.Report("inside onClick");
                        // TUTORIALS!
                        // If the user is trying to navigate to a page with a linked tutorial
                        if (typeof(BackgroundImagePage).GetTypeInfo().IsAssignableFrom(arg.GetType().GetTypeInfo())
                            && ((BackgroundImagePage)arg).Tutorial != null
                            && !((BackgroundImagePage)arg).Tutorial.TutorialIsViewed)
                        {
                            await Navigation.PushModalAsync(new TutorialPage(((BackgroundImagePage)arg).Tutorial));
                        }

                        // A one-shot static flag: when set, the page is handed to the master
                        // navigation and the flag is cleared, so only this load uses that path.
                        if (App.NextPageLoadIsComplete)
                        {
                            benchmark.Report("before navigation");
                            await OnMasterNavigation(arg);
                            App.NextPageLoadIsComplete = false;
                            benchmark.Report("after navigation");
                        }
                        else if (UseCompleteLoadForContent)
                        {

                            // If we are loading additional link list pages form a completeLoad section, suspend our rootDetail update until we are done with nested links
                            if (arg.GetType() == typeof(LinkListPage))
                            {
                                // A nested link list does not take over the root detail link,
                                // inherits the complete-load flag and the background, and is
                                // pushed on this page's stack.
                                LearningCourseMasterDetailPage.RootDetailPresentedLink = originalRootDetailPresentedLink;
                                ((LinkListPage)arg).UseCompleteLoadForContent = true;
                                ((LinkListPage)arg).BackgroundImageSource = BackgroundImageSource;
                                benchmark.Report("before navigation");
                                await Navigation.PushAsync(arg);
                                benchmark.Report("after navigation");
                            }
                            else
                            {
                                benchmark.Report("before navigation");
                                await OnMasterNavigation(arg);
                                benchmark.Report("after navigation");
                            }
                        }
                        else
                        {
                            // With neither flag set, the page is pushed onto this navigation
                            // stack.
                            await Navigation.PushAsync(arg);
                            benchmark.Report("after navigation");
                        }
                    }, this);
            }
            catch (Exception e)
            {
                //Put back original rootdetail link, we aren't going to navigate to a page that will restore the data
                LearningCourseMasterDetailPage.RootDetailPresentedLink = originalRootDetailPresentedLink;
                await DisplayAlert("Error", e.Message, "Ok");
            }
            finally
            {
                // Runs on every path, blocked ones included; there IsLoading is already false, so
                // SetIsLoadingAsync returns at once.
                await SetIsLoadingAsync(false);
            }
        }
	}
}
