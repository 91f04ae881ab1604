// The map pages' list of locations grouped by location type; a tap selects a location, its info icon asks for its details.
using System;
using System.Collections.ObjectModel;
using WELRODEX.Data.Models;
using Xamarin.Forms;
using Image = Xamarin.Forms.Image;

namespace WELRODEX.Forms.Components
{
    /// <summary>
    /// Shows locations in groups: LocationList becomes ItemsSource, each group header binds to its
    /// Title, and CreateLocationCell builds every row from a label, an address and an info icon
    /// bound to one MapLocation. A row tap raises OnLocationSelected, and an icon tap raises
    /// OnLocationInfo. Both pass the location as the event sender, so handlers read it from sender
    /// rather than from the event args.
    /// </summary>
    public class MapLocationListView : ListView
    {
        public static readonly BindableProperty LocationListProperty = BindableProperty.Create(nameof(LocationList), typeof(ObservableCollection<MapLocationList>), typeof(MapLocationListView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((MapLocationListView)bindable).ItemsSource = (ObservableCollection<MapLocationList>)newValue);

        public event EventHandler OnLocationSelected;
        public event EventHandler OnLocationInfo;

        public MapLocationListView()
        {
            IsGroupingEnabled = true;
            GroupDisplayBinding = new Binding(nameof(MapLocationList.Title));
            ItemTemplate = new DataTemplate(CreateLocationCell);
            ItemTapped += (sender, args) =>
            {
                // Clearing the selection leaves no row highlighted after a tap.
                SelectedItem = null;
                OnLocationSelected?.Invoke(args.Item, args);
            };
        }

        public ObservableCollection<MapLocationList> LocationList
        {
            get { return (ObservableCollection<MapLocationList>)GetValue(LocationListProperty); }
            set { SetValue(LocationListProperty, value); }
        }

        private ViewCell CreateLocationCell()
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, nameof(MapLocation.MapLocationLabel));
            var address = new Label();
            address.SetBinding(Label.TextProperty, nameof(MapLocation.MapLocationAddress));
            var info = new Image();
            info.SetBinding(Image.SourceProperty, nameof(MapLocation.InfoIconImageSource));
            var infoTap = new TapGestureRecognizer();
            // The sender is the icon, whose BindingContext is inherited from its cell, so it is
            // the row's MapLocation.
            infoTap.Tapped += (sender, args) => OnLocationInfo?.Invoke(((View)sender).BindingContext, args);
            info.GestureRecognizers.Add(infoTap);

            // The inner stack fills and expands, which pushes the info icon to the right edge of
            // the row.
            return new ViewCell
            {
                View = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, Children = { label, address } }, info }
                }
            };
        }
    }
}
