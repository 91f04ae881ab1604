/*
 * Shows glossary entries grouped by GlossaryEntryGroup through the bindable EntryGroupItems
 * property. When an entry is selected, it pushes a GlossaryEntryPage titled with the entry's term
 * onto the navigation stack.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WELRODEX.Forms.Pages;
using WELRODEX.Forms.Components;
using WELRODEX.Data.Models;


namespace WELRODEX.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GlossaryPage : BackgroundImagePage
    {
        /// <summary>
        /// Bindable backing store for EntryGroupItems. It defaults to null and is two-way, so a
        /// bound list can write a new collection back.
        /// </summary>
        public static readonly BindableProperty EntryGroupItemsProperty =
    BindableProperty.Create(
        nameof(EntryGroupItems),
        typeof(ObservableCollection<GlossaryEntryGroup>),
        typeof(GlossaryPage),
        null,
        BindingMode.TwoWay);
        public GlossaryPage(ObservableCollection<GlossaryEntryGroup> entryGroups)
        {
            // Load the XAML markup
            InitializeComponent();

            // Bind the collection of entry groups
            EntryGroupItems = entryGroups;
        }

        protected async void OnEntryItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with a null item, and this
            // check ignores it.
            if (e.SelectedItem == null)
            {
                return;
            }

            var listView = (ListView)sender;
            // The cast assumes every list item is a GlossaryEntry.
            var entrie = (GlossaryEntry)listView.SelectedItem;
            listView.SelectedItem = null;

            var entriePage = new GlossaryEntryPage(entrie) { Title = entrie.GlossaryEntryTerm };

            await this.Navigation.PushAsync(entriePage);
        }

        public ObservableCollection<GlossaryEntryGroup> EntryGroupItems
        {
            get { return (ObservableCollection<GlossaryEntryGroup>)GetValue(EntryGroupItemsProperty); }
            set { SetValue(EntryGroupItemsProperty, value); }
        }
    }
}
