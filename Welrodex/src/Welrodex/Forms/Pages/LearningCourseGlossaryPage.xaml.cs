/*
 * Shows glossary entries grouped by GlossaryEntryGroup inside a learning course navigation page. A
 * tapped entry opens in a GlossaryEntryPopUpPage over the current page instead of being pushed as
 * a full page.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;

using WELRODEX.Forms.Pages;
using WELRODEX.Forms.Components;
using WELRODEX.Data.Models;

namespace WELRODEX.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LearningCourseGlossaryPage : LearningCourseNavigationInterfacePage
    {
        /// <summary>
        /// The same two-way, null-default bindable store as on GlossaryPage, registered against
        /// this page type.
        /// </summary>
        public static readonly BindableProperty EntryGroupItemsProperty =
    BindableProperty.Create(
        nameof(EntryGroupItems),
        typeof(ObservableCollection<GlossaryEntryGroup>),
        typeof(LearningCourseGlossaryPage),
        null,
        BindingMode.TwoWay);
        public LearningCourseGlossaryPage(ObservableCollection<GlossaryEntryGroup> entryGroups) : base(null)
        {
            // Load the XAML markup
            InitializeComponent();

            // Bind the collection of entry groups
            EntryGroupItems = entryGroups;

            
        }

        protected async void OnEntryItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Resetting SelectedItem below raises the event again with null, and returning here
            // stops a second popup from opening.
            if (e.SelectedItem == null)
            {
                return;
            }

            var listView = (ListView)sender;
            var entrie = (GlossaryEntry)listView.SelectedItem;
            listView.SelectedItem = null;

            var entriePage = new GlossaryEntryPopUpPage(entrie);

            // PushPopupAsync is the Rg.Plugins.Popup extension on INavigation. It shows the popup
            // above the current page rather than adding it to the navigation stack.
            await this.Navigation.PushPopupAsync(entriePage);

        }

        public ObservableCollection<GlossaryEntryGroup> EntryGroupItems
        {
            get { return (ObservableCollection<GlossaryEntryGroup>)GetValue(EntryGroupItemsProperty); }
            set { SetValue(EntryGroupItemsProperty, value); }
        }
    }
}
