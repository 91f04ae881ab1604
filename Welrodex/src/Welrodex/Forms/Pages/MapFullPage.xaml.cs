/*
 * Full-screen page that shows the same location groups either on a map or in a list, and switches
 * between the two with toolbar buttons. The base MapPage supplies the data, filtering and pin
 * drawing. This class wires in its XAML controls, adds the search, filter and view buttons, and
 * decides what happens when a pin or list entry is chosen. Both paths lead to the page from
 * GetLocationDetailsPage, or, from a pin, to MapLocation.Navigate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Abstractions;
using WELRODEX.Data.Models;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Components;
using WELRODEX.Utilities;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;
using Xamarin.Forms.Maps;

namespace WELRODEX.Forms.Pages
{
    /// <summary>
    /// A map view that occupies the entire screen.
    /// </summary>
    public partial class MapFullPage : MapPage
    {
        #region Private vars

        /// <summary>
        /// Exactly one of these two buttons sits in the toolbar at a time. Both are built in
        /// SetUpNavBar, and the list button is the one added first.
        /// </summary>
        private ToolbarItem listButton;
        private ToolbarItem mapButton;
        #endregion

        #region Overrides & abstract

        /// <summary>
        /// Hands the base class the map and list controls declared in the XAML layout, so they
        /// exist only after InitializeComponent has run.
        /// </summary>
        protected override WelrodexMap MapView
        {
            get
            {
                return MainMap;
            }
        }

        protected override MapLocationListView ListView
        {
            get
            {
                return ListArea;
            }
        }

        #endregion
        #region Constructors
        public MapFullPage(Data.Models.Map map) : this(map, null)
        {

        }

        public MapFullPage(Data.Models.Map map, List<MapLocationList> locations) : this(map, locations, null)
        {
         
        }

        public MapFullPage(Data.Models.Map map, List<MapLocationList> locations, MapLocation startingLocation) : this(map, locations, startingLocation, false)
        {

        }

        public MapFullPage(Data.Models.Map map, List<MapLocationList> locations, MapLocation startingLocation, bool showListFirst) : base(map, locations, startingLocation)
        {
            // Order matters here. InitializeComponent creates MainMap and ListArea, which InitBase
            // uses, and SetUpNavBar must build both view buttons before SwitchToList swaps them.
            InitializeComponent();
            InitBase();
            SetUpNavBar();

            if (showListFirst)
            {
                SwitchToList(null);
            }
        }
        #endregion
        #region Overrides
        protected override async Task OnPinCallout(WelrodexMapPin mapPin)
        {
            if (mapPin != null)
            {
                // When AllowViewInMaps is false, a tap goes straight to the details page;
                // MapPage's default is true. Otherwise the user picks from an action sheet.
                if (AllowViewInMaps == false)
                {
                    var navigation = this.Navigation;
                    var detailsPage = await GetLocationDetailsPage(mapPin?.MapLocation);
                    await navigation.PushAsync(detailsPage);
                }
                else
                {
                    string result = await DisplayActionSheet(mapPin.Label, "Cancel", null, new[] { "View in Maps", "Information" });
                    // Cancel, or dismissing the sheet, matches no case, so nothing happens.
                    switch (result)
                    {
                        case "View in Maps":
                            mapPin.MapLocation?.Navigate();
                            break;
                        case "Information":
                            var navigation = this.Navigation;
                            var detailsPage = await GetLocationDetailsPage(mapPin?.MapLocation);
                            await navigation.PushAsync(detailsPage);
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// The sender must be the chosen MapLocation. Any other sender fails the cast, and that
        /// error, like any navigation failure, is shown as an alert instead of escaping this async
        /// void handler.
        /// </summary>
        protected async void OnLocationSelected(object sender, EventArgs e)
        {
            try
            {
                var navigation = this.Navigation;
                var detailsPage = await GetLocationDetailsPage((MapLocation)sender);
                await navigation.PushAsync(detailsPage);
            }
            catch (Exception exc)
            {
                await DisplayAlert("Error", exc.Message, "Ok");
            }
        }

        protected override void SetUpNavBar()
        {
            base.SetUpNavBar();

            if (_locations != null && _locations.Count > 0)
            {
                // Search appears when forced or when any group holds at least 10 locations. Filter
                // appears when forced or when there are two or more groups. For groups of 4, 12
                // and 2 locations both buttons appear; for a single group of 5, neither does.
                if (SearchIsAlwaysVisible || _locations.Any(ll => ll.Count >= 10))
                {
                    var searchButton = new ToolbarItem
                    {
                        Text = "Search",
                        IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.MapSearchMenuIconImage, true),
                        Order = ToolbarItemOrder.Secondary,
                        Command = new Command(OnSearchButtonTap)
                    };

                    this.ToolbarItems.Add(searchButton);
                }

                if (FilterIsAlwaysVisible || _locations.Count > 1)
                {
                    var filterButton = new ToolbarItem
                    {
                        Text = "Filter",
                        IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.MapFilterMenuIconImage, true),
                        Order = ToolbarItemOrder.Secondary,
                        Command = new Command(OnFilterButtonTap)
                    };

                    this.ToolbarItems.Add(filterButton);
                }
            }

            // Both view buttons are built on every call, but only the list button is added, since
            // the page starts on the map.
            listButton = new ToolbarItem
            {
                Text = "List",
                IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.MapListMenuIconImage, true),
                Order = ToolbarItemOrder.Secondary,
                Command = new Command(SwitchToList)
            };

            mapButton = new ToolbarItem
            {
                Text = "Map",
                IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.MapMapMenuIconImage, true),
                Order = ToolbarItemOrder.Secondary,
                Command = new Command(SwitchToMap)
            };

            this.ToolbarItems.Add(listButton);
        }

        protected void OnSearchButtonTap(object sender)
        {
            MainSearchBar.IsVisible = !MainSearchBar.IsVisible;

            // Hiding the bar also asks the native layer to close the keyboard.
            if (!MainSearchBar.IsVisible)
            {
                DependencyService.Get<INativeOperations>().HideKeyboard();
            }
        }

        /// <summary>
        /// Swaps the toolbar to offer the list button and shows the map area; SwitchToList does the
        /// reverse.
        /// </summary>
        protected void SwitchToMap(object sender)
        {
            this.ToolbarItems.Remove(mapButton);
            this.ToolbarItems.Add(listButton);

            MapArea.IsVisible = true;
            ListArea.IsVisible = false;
        }

        protected void SwitchToList(object sender)
        {
            this.ToolbarItems.Remove(listButton);
            this.ToolbarItems.Add(mapButton);

            MapArea.IsVisible = false;
            ListArea.IsVisible = true;
        }
        #endregion
    }
}
