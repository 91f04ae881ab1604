/*
 * Shows course categories in an accordion and decides, when one is picked, whether the learner may
 * open it. The constructor gives each category a cell template and copies the categories into the
 * bindable CategoryList. OnAppearing subscribes to a static refresh event and refreshes the viewed
 * markers at once. A selection first passes the lock gates, which only apply when viewed-content
 * tracking is on. It then sets the static root presented link and lets the item build its page. A
 * LinkListPage result is pushed onto this page's own stack with the old root link restored. Every
 * other result goes to OnMasterNavigation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using WELRODEX.Abstractions;
using WELRODEX.Data.Models;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Components;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using Plugin.Media;
using Plugin.Media.Abstractions;
using XLabs.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Page = Xamarin.Forms.Page;

namespace WELRODEX.Forms.Pages
{
    public partial class LearningCourseMasterTopicsPage : BackgroundImagePage
    {
        /// <summary>
        /// Copied onto each selected item and awaited for most results, so it must be set before
        /// any selection, or that call throws a NullReferenceException.
        /// </summary>
        public Func<Page, Task> OnMasterNavigation { get; set; }

        public static readonly BindableProperty CategoryListProperty =
          BindableProperty.Create ( propertyName: "CategoryList",
                                    returnType: typeof ( ObservableCollection<Category> ),
                                    declaringType: typeof ( LearningCourseMasterTopicsPage ),
                                    defaultValue: null,
                                    defaultBindingMode: BindingMode.OneWay );

        public LearningCourseMasterTopicsPage ( ) : this ( new List<Category> ( ) ) { }
        public LearningCourseMasterTopicsPage ( List<Category> categories )
        {
            InitializeComponent ( );
            // Bindings declared in the XAML resolve against this page's own properties, such as
            // CategoryList.
            BindingContext = this;

            // The background is replaced only when a path is configured; otherwise the base page
            // keeps its default.
            if ( !string.IsNullOrEmpty ( DynamicStyles.LearningCourseMasterBackgroundImagePath ) )
            {
                BackgroundImageSource = new FileImageSource
                {
                    File = WelrodexShared.RelativePathToFullPath ( DynamicStyles.LearningCourseMasterBackgroundImagePath )
                };
            }

            foreach ( Category category in categories )
            {
                // The template is a factory, so each expanded row gets its own new cell view
                // carrying the selected color.
                category.ExpandedContentListViewItemTemplate = new DataTemplate ( ( ) =>
                  {
                      return new LearningCourseMasterAccordionLinkCellView
                      {
                          SelectedBackgroundColor = DynamicStyles.LearningCourseMasterCellContainerSelectedBackgroundColor
                      };
                  } );
            }
            // Setting the list through the bindable property notifies the bound accordion; later
            // changes to the passed-in list are not reflected.
            CategoryList = new ObservableCollection<Category> ( categories );
        }

        protected override void OnAppearing ( )
        {
            base.OnAppearing ( );
            // Markers refresh whenever the detail page's static event fires, not only when this
            // page appears.
            LearningCourseMasterDetailPage.OnLinkViewedPropertiesRefresh += RefreshAllViewedLinkProperties;
            // always do a refresh when appearing.
            RefreshAllViewedLinkProperties ( null, null );
        }

        protected void RefreshAllViewedLinkProperties ( object sender, EventArgs args )
        {
            // The work is queued on the main thread because the handler can run on any thread, and
            // the category properties drive bound UI.
            Device.BeginInvokeOnMainThread ( ( ) =>
            {
                // With tracking off, or before a list exists, nothing is refreshed.
                if ( ApplicationSettings.EnableViewedContentTracking && CategoryList != null )
                {
                    foreach ( Category category in CategoryList )
                        category.RefreshTrackingViewProperties ( true );
                }
            } );
        }

        protected async void OnAccordionItemSelected ( object sender, AccordionCellViewSelectionArgs e )
        {
            // Clearing the selection afterwards lets the same row be tapped again.
            await ExecuteAccordionItemSelected ( ( IWelrodexNavigationItem ) e.Context );
            ( ( Accordion ) sender ).SelectedItem = null;
        }

        private async Task ExecuteAccordionItemSelected ( IWelrodexNavigationItem selectedItem )
        {
            selectedItem.OnMasterNavigation = OnMasterNavigation;

            Benchmark benchmark = new Benchmark ( "Category Execute" );

            // The loading indicator stays on until a gate blocks or the finally block clears it.
            await SetIsLoadingAsync ( true );
            try
            {
                if ( ApplicationSettings.EnableViewedContentTracking )
                {
                    // The gates run in a fixed order: sequence and lock, then timed lock, then
                    // completion lock. IsLocked is only read when the sequence check passes.
                    if ( !await selectedItem.CanNavigateSequentially ( ) || selectedItem.IsLocked )
                    {
                        // A null or empty item message falls back to the default message.
                        string blockMessage = string.IsNullOrEmpty(selectedItem.NavigationPreventionMessage) ? ApplicationSettings.DefaultNavigationPreventionMessage : selectedItem.NavigationPreventionMessage;

                        await SetIsLoadingAsync(false, true);
                        await DisplayAlert ( "Navigation Blocked", blockMessage, "Ok" );
                        return;
                    }
                    int hoursUntilNavigation = await selectedItem.GetHoursUntilNavigationIsAvailable ( );
                    // For example, a result of 5 blocks navigation with a message built from 5.
                    // Zero or a negative value lets navigation continue.
                    if ( hoursUntilNavigation > 0 )
                    {
                        await SetIsLoadingAsync(false, true);
                        await DisplayAlert ( "Navigation Blocked", Category.GetTimedLockNavigationPreventionMessage ( hoursUntilNavigation ), "Ok" );
                        return;
                    }

                    // The exact type is compared, so an item of a type derived from Category skips
                    // this gate. Loading is not cleared here; the finally block clears it.
                    if ( selectedItem.GetType ( ) == typeof ( Category ) && ( ( Category ) selectedItem ).IsCompletionLocked )
                    {
                        string alertMessage = "The selected lesson is complete and cannot be viewed again.";
                        await DisplayAlert ( "Lesson Complete", alertMessage, "Ok" );
                        return;
                    }
                }

                Link originalRootDetailPresentedLink = null;
                // Saved so it can be restored if the result turns out to be a LinkListPage.
                originalRootDetailPresentedLink = LearningCourseMasterDetailPage.RootDetailPresentedLink;

                // Set before OnClick runs, and left in place for every result except a
                // LinkListPage.
                LearningCourseMasterDetailPage.RootDetailPresentedLink = await selectedItem.GetFirstChildContentLinkAsync ( );
                benchmark.Report ( "sequence navigation" );

                await selectedItem.OnClick ( async page =>
                {
                    benchmark.Report ( "onClick return" );

                    // When the flag is already true, the page goes to the callback whatever its
                    // type.
                    if ( App.NextPageLoadIsComplete )
                    {
                        await OnMasterNavigation ( page );
                        App.NextPageLoadIsComplete = false;
                    }
                    else
                    {
                        benchmark.Report ( "before get type" );
                        Type type = page.GetType ( );
                        benchmark.Report ( "after get type" );
                        // List pages are pushed onto this page's own navigation stack instead of
                        // being passed to the callback.
                        if ( type == typeof ( LinkListPage ) )
                        {

                            LearningCourseMasterDetailPage.RootDetailPresentedLink = originalRootDetailPresentedLink;

                            LinkListPage linkListPage = ( LinkListPage ) page;

                            // set this value to true to prevent another ui refresh via cross page loading threshold
                            linkListPage.UseCompleteLoadForContent = true;

                            // The pushed list shows the same background as this page.
                            linkListPage.BackgroundImageSource = BackgroundImageSource;

                            benchmark.Report ( "before set loading true" );
                            await SetIsLoadingAsync ( false ); //set this to false before is loading to true for the external page.

                            benchmark.Report ( "before push" );
                            await Navigation.PushAsync ( page );
                            benchmark.Report ( "after push" );
                        }
                        else
                        {
                            // Every other page type is handed to the detail-area callback.
                            await OnMasterNavigation ( page );
                        }           
                    }
                }, this );
            }
            catch ( Exception exc )
            {
                // Any exception from the gates, the link lookup or navigation is shown as an
                // alert, and the page stays as it is.
                await DisplayAlert ( "Error", exc.Message, "Ok" );
            }
            finally
            {
                await SetIsLoadingAsync ( false );
            }
        }

        public ObservableCollection<Category> CategoryList
        {
            get { return ( ObservableCollection<Category> ) GetValue ( CategoryListProperty ); }
            set { SetValue ( CategoryListProperty, value ); }
        }
    }
}
