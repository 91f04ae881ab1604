/*
 * Lays out a map and a location list in one grid, side by side or stacked, and rearranges them as
 * the page is resized. The constructors pass the map, location lists and optional starting
 * location to the base page, then build the XAML, run the base setup and add toolbar items. The
 * list's info event is subscribed while the page is shown and unsubscribed when it leaves. Pin
 * callouts, list info taps and list selections either push a details page from the base or move
 * the map to the chosen location.
 */
using WELRODEX.Abstractions;
using WELRODEX.Data.Models;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Components;
using WELRODEX.Utilities;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
    public partial class MapSplitPage : MapPage
    {
        /// <summary>
        /// Records whether OnLocationInfo is subscribed. Repeated OnAppearing calls then attach it
        /// only once, and OnDisappearing removes it only if it was attached.
        /// </summary>
        bool _locationInfoEventHooked = false;

        public MapSplitPage()
        {
        }

        public MapSplitPage(Data.Models.Map map) : this(map, null)
        {
        }

        public MapSplitPage(Data.Models.Map map, List<Data.Models.MapLocationList> locations) : this(map, locations, null)
        {
        }

        /// <summary>
        /// InitializeComponent runs first so that MainMap, ListArea and TheMainGrid from the XAML
        /// exist before the base setup and the toolbar code run.
        /// </summary>
        public MapSplitPage(Data.Models.Map map, List<Data.Models.MapLocationList> locations,
            MapLocation startingLocation) : base(map, locations, startingLocation)
        {
            InitializeComponent();
            InitBase();
            SetUpNavBar();
        }

        /// <summary>
        /// These overrides expose the XAML controls under the names the base class declares.
        /// MainGrid is virtual, so a subclass can supply another grid.
        /// </summary>
        protected override WelrodexMap MapView => MainMap;
        protected override MapLocationListView ListView => ListArea;
        protected virtual Grid MainGrid => TheMainGrid;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_locationInfoEventHooked)
            {
                ListView.OnLocationInfo += OnLocationInfo;
                _locationInfoEventHooked = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (_locationInfoEventHooked)
            {
                ListView.OnLocationInfo -= OnLocationInfo;
                _locationInfoEventHooked = false;
            }
        }

        /// <summary>
        /// When AllowViewInMaps is set, an action sheet offers Navigate on the pin's location or
        /// its details page. Cancel or dismiss returns a string that matches neither case, so
        /// nothing happens. Otherwise the details page opens directly.
        /// </summary>
        protected override async Task OnPinCallout(WelrodexMapPin mapPin)
        {
            if (mapPin != null)
            {
                if (AllowViewInMaps)
                {
                    var action = await DisplayActionSheet(mapPin.Label, "Cancel", null, "View in Maps", "Information");
                    switch (action)
                    {
                        case "View in Maps":
                            mapPin.MapLocation?.Navigate();
                            break;
                        case "Information":
                            var infoNav = Navigation;
                            var infoPage = await GetLocationDetailsPage(mapPin?.MapLocation);
                            await infoNav.PushAsync(infoPage);
                            break;
                    }
                }
                else
                {
                    var nav = Navigation;
                    var page = await GetLocationDetailsPage(mapPin?.MapLocation);
                    await nav.PushAsync(page);
                }
            }
        }

        protected Action ResizeAction { get; set; }
        /// <summary>
        /// The layout choice is stored in ResizeAction and runs after a short delay. The map's
        /// earlier visible region is then restored, so the regrid keeps the same area in view.
        /// Because of the await, base.OnSizeAllocated runs only after all of this.
        /// </summary>
        protected override async void OnSizeAllocated(double width, double height)
        {
            ResizeAction = () =>
            {
                try
                {
                    //Phones split by orientation,
                    //otherwise use a ratio
                    if (Device.Idiom == TargetIdiom.Phone)
                    {
                        // On other devices a width of 1024 and height of 768 gives a ratio of
                        // 1.33, which is side by side. Sizes 1000×900 (1.11) or 768×1024 (0.75)
                        // stack vertically. A zero height with a positive width gives infinity,
                        // which is side by side. A 0×0 size gives NaN, which compares false and
                        // stacks vertically. Exceptions are discarded so they don't escape the
                        // size handler.
                        if (width > height)
                            SwitchToHorizontalSplit();
                        else
                            SwitchToVerticalSplit();
                    }
                    else
                    {
                        var ratio = (width / height);
                        if (ratio > 1.2)
                            SwitchToHorizontalSplit();
                        else
                            SwitchToVerticalSplit();
                    }
                }
                catch (Exception)
                {
                }
            };

            // Read before the delay, so the region restored afterwards is the one shown before the
            // regrid.
            var currentRegion = MapView.VisibleRegion;

            //NOTE: since the view is not relative to the sizeallocated event yet when it's hit
            //      we need to delay it to adjust the grid view after rendering the splits
            await Task.Delay(10);

            ResizeAction();
            if (currentRegion != null)
                MapView.MoveToRegion(currentRegion);
            base.OnSizeAllocated(width, height);
        }


        /// <summary>
        /// Each control is removed before it is added again with new spans, so it appears in the
        /// grid only once. The map takes column 0 and the list column 1, both spanning rows 0 and
        /// 1.
        /// </summary>
        void SwitchToHorizontalSplit()
        {
            MainGrid.Children.Remove(MapView);
            MainGrid.Children.Remove(ListView);
            MainGrid.Children.Add(MapView, 0, 1, 0, 2);
            MainGrid.Children.Add(ListView, 1, 2, 0, 2);
        }

        /// <summary>
        /// The map spans both columns in row 0, and the list spans both columns in row 1.
        /// </summary>
        void SwitchToVerticalSplit()
        {
            MainGrid.Children.Remove(MapView);
            MainGrid.Children.Remove(ListView);
            MainGrid.Children.Add(MapView, 0, 2, 0, 1);
            MainGrid.Children.Add(ListView, 0, 2, 1, 2);
        }

        /// <summary>
        /// Sender must be a MapLocation. A cast failure shows up as an error alert, the same as any
        /// failure building or pushing the details page.
        /// </summary>
        protected async void OnLocationInfo(object sender, EventArgs e)
        {
            //Hide our keyboard
            DependencyService.Get<INativeOperations>().HideKeyboard();

            try
            {
                var nav = Navigation;
                var page = await GetLocationDetailsPage((MapLocation)sender);
                await nav.PushAsync(page);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// A location with neither an address nor coordinates can't be placed on the map, so its
        /// details page opens instead. Any other location is moved to on the main thread. An
        /// exception inside that queued delegate occurs after this try block has exited, so it is
        /// not caught here.
        /// </summary>
        protected async void OnLocationSelected(object sender, EventArgs e)
        {
            //Hide our keyboard
            DependencyService.Get<INativeOperations>().HideKeyboard();

            try
            {
                var location = (MapLocation)sender;
                if (string.IsNullOrEmpty(location.MapLocationAddress) && !location.HasCoordinates)
                {
                    //This is just information, no address or geolocation. No point looking this up
                    var nav = Navigation;
                    var page = await GetLocationDetailsPage(location);
                    await nav.PushAsync(page);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MapView?.MoveToAndSelectLocation((MapLocation)sender);
                    });
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Buttons are added only when there is at least one location list. Search appears when
        /// forced or when any list has 10 or more entries: lists of 4 and 12 show it. Filter
        /// appears when forced or when there is more than one list, so a single list of 30 gets
        /// Search but not Filter.
        /// </summary>
        protected override void SetUpNavBar()
        {
            base.SetUpNavBar();
            if (_locations != null && _locations.Count > 0)
            {
                if (SearchIsAlwaysVisible || _locations.Any(ll => ll.Count >= 10))
                {
                    //Search
                    var searchButton = new ToolbarItem
                    {
                        Text = "Search",
                        IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.MapSearchMenuIconImage, true),
                        Order = ToolbarItemOrder.Primary,
                        Command = new Command(OnSearchButtonTap)
                    };

                    ToolbarItems.Add(searchButton);
                }

                if (FilterIsAlwaysVisible || _locations.Count > 1)
                {
                    //Filter Collections
                    var filterButton = new ToolbarItem
                    {
                        Text = "Filter",
                        IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.MapFilterMenuIconImage, true),
                        Order = ToolbarItemOrder.Primary,
                        Command = new Command(OnFilterButtonTap)
                    };

                    ToolbarItems.Add(filterButton);
                }
            }
        }

        /// <summary>
        /// The visible region is captured before the search bar is toggled and restored afterwards,
        /// keeping the same map area in view. Hiding the bar also hides the keyboard, and showing
        /// it focuses the bar.
        /// </summary>
        protected void OnSearchButtonTap(object sender)
        {
            MapSpan visible = MapView.VisibleRegion;
            SearchBarIsVisible = !SearchBarIsVisible;

            if (visible != null)
                MapView.MoveToRegion(visible);

            //Focus/Unfocus editor
            if (SearchBarIsVisible == false)
                DependencyService.Get<INativeOperations>().HideKeyboard();
            else
                MainSearchBar?.Focus();
        }
    }
}
