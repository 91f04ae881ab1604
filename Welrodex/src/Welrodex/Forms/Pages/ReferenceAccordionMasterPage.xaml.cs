/*
 * Builds the accordion-style reference menu: each Category passed in receives a cell template for
 * its expanded rows and the shared icon set, and the list is exposed through the bindable
 * CategoryList for the markup to render. A selection on the accordion is dispatched to the main
 * thread, where ExecuteAccordionItemSelected shows the loading state, lets the item run its click
 * action and hands any resulting page to OnMasterNavigation, which the hosting shell supplies. The
 * search bar drops trailing spaces when it loses focus.
 */
using WELRODEX.Dynamic;
using WELRODEX.Data.Lib;
using WELRODEX.Data.Models;
using Xamarin.Forms;
using WELRODEX.WebViews;
using Xamarin.Forms.Xaml;
using WELRODEX.Utilities;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using WELRODEX.Settings;
using WELRODEX.Forms.Components;
using WELRODEX.Abstractions;
using Xamarin.Forms.Internals;

namespace WELRODEX.Forms.Pages
{
    public partial class ReferenceAccordionMasterPage : ReferenceMasterPage
    {
        /// <summary>
        /// A one-way bindable property whose default is null; it stays null until the constructor
        /// assigns a list.
        /// </summary>
        public static readonly BindableProperty CategoryListProperty =
            BindableProperty.Create("CategoryList", typeof(ObservableCollection<Category>), typeof(ReferenceAccordionMasterPage), default(ObservableCollection<Category>), BindingMode.OneWay);

        /// <summary>
        /// Built once per instance from the current dynamic styles; derived pages can override it,
        /// and the constructor gives this same object to every category.
        /// </summary>
        protected virtual IconSet IconSet { get; } = new IconSet()
        {
            InternalPageIconImage = DynamicStyles.ReferenceMasterInternalPageIconImage,
            ExternalPageIconImage = DynamicStyles.ReferenceMasterExternalPageIconImage,
            DocumentIconImage = DynamicStyles.ReferenceMasterDocumentIconImage,
            InterfaceIconImage = DynamicStyles.ReferenceMasterInterfaceIconImage,
            VideoIconImage = DynamicStyles.ReferenceMasterVideoIconImage,
            QuestionnaireIconImage = DynamicStyles.ReferenceMasterQuestionnaireIconImage,
            GlossaryIconImage = DynamicStyles.ReferenceMasterGlossaryIconImage,
            RSSFeedIconImage = DynamicStyles.ReferenceMasterRSSFeedIconImage,
            MapIconImage = DynamicStyles.ReferenceMasterMapIconImage,
            MapLocationIconImage = DynamicStyles.ReferenceMasterMapLocationIconImage,
            CommandIconImage = DynamicStyles.ReferenceMasterCommandIconImage,
            EmailIconImage = DynamicStyles.ReferenceMasterEmailIconImage,
            FormIconImage = DynamicStyles.ReferenceMasterFormIconImage,
            PhoneIconImage = DynamicStyles.ReferenceMasterPhoneIconImage,
            RoleIconImage = DynamicStyles.ReferenceMasterRoleIconImage,
            LinkIconImage = DynamicStyles.ReferenceMasterLinkIconImage,
            LinkExpandedIconImage = DynamicStyles.ReferenceMasterLinkExpandedIconImage,
            LinkCollapsedIconImage = DynamicStyles.ReferenceMasterLinkCollapsedIconImage,
            LinkViewedCompleteIconImage = DynamicStyles.ReferenceMasterLinkViewedCompleteIconImage,
            LinkViewedIncompleteIconImage = DynamicStyles.ReferenceMasterLinkViewedIncompleteIconImage,
            LinkNotViewedIconImage = DynamicStyles.ReferenceMasterLinkNotViewedIconImage,
            LinkFavoriteActiveIconImage = DynamicStyles.ReferenceMasterLinkFavoriteActiveIconImage,
            LinkFavoriteInactiveIconImage = DynamicStyles.ReferenceMasterLinkFavoriteInactiveIconImage
        };

        public ReferenceAccordionMasterPage() : this((List<Category>)null) { }

        public ReferenceAccordionMasterPage(List<Category> categories)
        {
            InitializeComponent();

            // A null list returns right after InitializeComponent, which leaves CategoryList unset
            // and the search bar's unfocus handler unattached.
            if (categories == null)
            {
                return;
            }

            foreach (Category c in categories)
            {
                // The template is a factory, so each expanded row gets its own cell view with the
                // selected background colour already applied.
                c.ExpandedContentListViewItemTemplate = new DataTemplate(() =>
                {
                    ReferenceMasterAccordionLinkCellView linkCellView = new ReferenceMasterAccordionLinkCellView();
                    linkCellView.SelectedBackgroundColor = DynamicStyles.ReferenceMasterCellContainerSelectedBackgroundColor;

                    return linkCellView;
                });

                c.IconSet = IconSet;
            }

            // The header image becomes tappable only when the UseMCM setting is on.
            if (ApplicationSettings.UseMCM)
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += HeaderImageTapped;
                HeaderImage.GestureRecognizers.Add(tapGestureRecognizer);
            }

            // The categories are copied into an ObservableCollection, so later changes to the
            // caller's list do not reach the menu.
            CategoryList = new ObservableCollection<Category>(categories);

            //Remove trailing spaces off all search bars.
            MainSearchBar.Unfocused += _onUnfocused;
        }

        private void _onUnfocused(object sender, FocusEventArgs e)
        {
            WELRODEXSearchBar mainSearchBar = (WELRODEXSearchBar)sender;
            if (mainSearchBar != null)
            {
                if (!string.IsNullOrEmpty(mainSearchBar.Text))
                {
                    // Only spaces are trimmed, and only from the end; "pump  " becomes "pump",
                    // while a leading space stays.
                    mainSearchBar.Text = mainSearchBar.Text.TrimEnd(' ');
                }
            }
            
        }

        protected void OnAccordionItemSelected(object sender, AccordionCellViewSelectionArgs e)
        {
            // The work is queued on the main thread and the handler returns at once, so the
            // selection below is cleared before navigation finishes and the same row can be chosen
            // again.
            Device.BeginInvokeOnMainThread(
                async () => await ExecuteAccordionItemSelected((IWelrodexNavigationItem)e.Context));

            ((Accordion)sender).SelectedItem = null;
        }

        protected virtual async Task ExecuteAccordionItemSelected(IWelrodexNavigationItem selectedItem)
        {
            Benchmark b1 = new Benchmark("Category Execute");

            // The loading state is shown here and hidden in the finally block on every path,
            // including cancellation and errors.
            await SetIsLoadingAsync(true, true);

            // The item gets the master's navigation delegate before its click runs, so any
            // navigation it starts itself also reaches the detail pane.
            selectedItem.OnMasterNavigation = OnMasterNavigation;
            try
            {
                // OnClick receives a callback that forwards the page it produces to
                // OnMasterNavigation, together with this page as context.
                await selectedItem.OnClick(async page =>
                {
                    await OnMasterNavigation(page);
                    App.NextPageLoadIsComplete = false;
                }, this);
            }
            catch(DownloadCancelledException)
            {
            }
            catch (Exception ex)
            {
                // A cancelled download ends silently; any other exception shows its message
                // followed by a retry hint.
                await DisplayAlert("Error", ex.Message + " Please try again.", "Ok");
            }
            finally
            {
                await SetIsLoadingAsync(false, true);
            }
        }

        /// <summary>
        /// Typed wrapper over CategoryListProperty, so changes made through it reach the bound
        /// view.
        /// </summary>
        public ObservableCollection<Category> CategoryList
        {
            get { return (ObservableCollection<Category>)GetValue(CategoryListProperty); }
            set { SetValue(CategoryListProperty, value); }
        }
    }
}
