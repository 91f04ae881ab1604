/*
 * Abstract base for map pages. It holds the full list of location groups, moves the map to a
 * starting region, draws one pin per location, and keeps the list view and the pins in step with a
 * text search and a per-type filter popup. Subclasses supply the map and list controls and the pin
 * callout handling, then must call InitBase once those controls exist. Every filter change first
 * runs DoFilterLocationsQuery to rebuild the filtered groups and the list, then SetMapPinsAsync to
 * redraw the pins from that same result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;
using Page = Xamarin.Forms.Page;
using WELRODEX.Data.Models;
using WELRODEX.Utilities;
using Xamarin.Forms.Maps;
using WELRODEX.Abstractions;
using System.Collections.ObjectModel;
using WELRODEX.Forms.Components;
using Rg.Plugins.Popup.Extensions;

namespace WELRODEX.Forms.Pages
{
	public abstract partial class MapPage : BackgroundImagePage
	{
        #region Public vars
        #region Bindable Properties
        public static readonly BindableProperty SearchBarCommandProperty = BindableProperty.Create(nameof(SearchBarCommand), typeof(Command), typeof(MapPage), default(Command), BindingMode.TwoWay, null, null, null, null, null);
        public Command SearchBarCommand
        {
            get { return (Command)GetValue(SearchBarCommandProperty); }
            set { SetValue(SearchBarCommandProperty, value); }
        }

        public static readonly BindableProperty TextSearchFilterProperty = BindableProperty.Create(nameof(TextSearchFilter), typeof(string), typeof(MapPage), default(string), BindingMode.TwoWay, null, null, null, null, null);
        /// <summary>
        /// Setting the value through this setter also reruns filtering. The work is posted to the
        /// main thread, and Task.Yield lets the setter return first, so the list and pins update
        /// only after the new text is stored.
        /// </summary>
        public string TextSearchFilter
        {
            get { return (string)GetValue(TextSearchFilterProperty); }
            set {
                SetValue(TextSearchFilterProperty, value);
                Device.BeginInvokeOnMainThread(async () => {
                    await Task.Yield();
                    await FilterLocationsAsync(value);
                });
            }
        }

        public static readonly BindableProperty SearchBarIsVisibleProperty = BindableProperty.Create(nameof(SearchBarIsVisible), typeof(bool), typeof(MapPage), default(bool), BindingMode.TwoWay, null, null, null, null, null);
        public bool SearchBarIsVisible
        {
            get { return (bool)GetValue(SearchBarIsVisibleProperty); }
            set { SetValue(SearchBarIsVisibleProperty, value); }
        }

        public static readonly BindableProperty LocationListProperty = BindableProperty.Create(nameof(LocationList), typeof(ObservableCollection<MapLocationList>), typeof(MapPage), default(ObservableCollection<MapLocationList>), BindingMode.TwoWay, null, null, null, null, null);
        public ObservableCollection<MapLocationList> LocationList
        {
            get { return (ObservableCollection<MapLocationList>)GetValue(LocationListProperty); }
            set { SetValue(LocationListProperty, value); }
        }
        #endregion

		#endregion

		#region Protected vars
		/// <summary>
		/// Holds every group as it was passed in. _currentLocations holds the last filtered result;
		/// it is null until the first filter runs and is rebuilt from scratch on each run.
		/// </summary>
		protected List<MapLocationList> _locations;
        protected List<MapLocationList> _currentLocations;

        protected Data.Models.Map _map;
        protected MapLocation _startingLocation;
        /// <summary>
        /// Not assigned in this class. A subclass may set it before InitBase, and it then takes
        /// priority over every other starting region.
        /// </summary>
        protected MapSpan _startingRegion;
        #endregion

        #region Abstract
        protected abstract WelrodexMap MapView { get; }
        protected abstract MapLocationListView ListView { get; }
        protected abstract Task OnPinCallout(WelrodexMapPin mapPin);
        #endregion

        #region Virtual
        protected virtual bool SearchIsAlwaysVisible { get { return false; } }
        protected virtual bool FilterIsAlwaysVisible { get { return false; } }
        protected virtual bool AllowViewInMaps { get { return true; } }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="T:WELRODEX.Forms.Pages.MapPage"/> class.
        /// </summary>
        public MapPage() : this(null, null)
        {

        }

        public MapPage(Data.Models.Map map) : this(map, null)
        {
            
        }

        public MapPage(Data.Models.Map map, List<MapLocationList> locations) : this(map, locations, null)
        {
        }

        /// <summary>
        /// Stores the inputs only. The list, region and pins are set up later, when the subclass
        /// calls InitBase after its own controls exist.
        /// </summary>
        public MapPage(Data.Models.Map map, List<MapLocationList> locations, MapLocation startingLocation)
        {
            InitializeComponent();

            SearchBarCommand = new Command(OnSearch);

            _locations = locations;
            _map = map;
            _startingLocation = startingLocation;
        }

        protected void InitBase()
        {
            // A null or empty list leaves the list view's collection untouched.
            if (ListView != null && _locations != null && _locations.Count > 0)
            {
                ListView.LocationList = new ObservableCollection<MapLocationList>(_locations);
            }

            if (MapView != null)
            {
                // If the starting region was set beforehand, we respect that
                if (_startingRegion != null)
                {
                    MapView.MoveToRegion(_startingRegion);
                }
                else if (_map == null && _startingLocation == null)
                {
                    // Used only when neither a map nor a starting location was given. A starting
                    // location outranks the map's own region.
                    MapView.MoveToRegion(Data.Models.Map.USStartingRegion);
                }
                else if (_startingLocation != null)
                {
                    MapView.MoveToRegion(_startingLocation.GetStartingRegion());
                }
                else
                {
                    MapView.MoveToRegion(_map.GetStartingRegion());
                }

                // Routes pin callout taps to the subclass's OnPinCallout.
                MapView.OnCalloutActionTapped = OnPinCallout;
            }

            // Pins load asynchronously on the main thread from the unfiltered list, so the
            // constructor returns before they appear.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await SetMapPinsAsync(_locations);
            });
        }

        /// <summary>
        /// Empty hook run by SearchBarCommand, for subclasses to override.
        /// </summary>
        protected virtual void OnSearch()
        {

        }

        protected override async void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        /// <summary>
        /// These are the groups offered as switches in the filter popup. By default this is the
        /// full list, so a type that has been filtered out can still be switched back on.
        /// </summary>
        protected virtual List<MapLocationList> FilterOptionsBaseList { get { return _locations; } }

        protected async void OnFilterButtonTap(object sender)
        {
            DependencyService.Get<INativeOperations>().HideKeyboard();

            // Each toggle refilters with the current search text, so the type and text filters
            // always combine.
            MapLocationTypeSelectionPage myFilterPage = new MapLocationTypeSelectionPage(FilterOptionsBaseList, async (loc, args) => {
                await FilterLocationsAsync(TextSearchFilter);
                await Task.Yield();
            });

            // Lets a tap outside the popup close it.
            myFilterPage.CloseWhenBackgroundIsClicked = true;

            await Navigation.PushPopupAsync(myFilterPage);
        }
        #region Protected methods
        protected virtual async Task FilterLocationsAsync(string textFilter)
        {
            DoFilterLocationsQuery(textFilter);
            await SetMapPinsAsync(_currentLocations);
        }

        private void DoFilterLocationsQuery(string textFilter)
        {
            // filter the location type

            // get the location types that are filtered
            // ReSharper disable once PossibleNullReferenceException
            _currentLocations = new List<MapLocationList>();

            foreach (MapLocationList sel in _locations)
            {
                if (sel.LocationType == null || sel.LocationType.IsSelected)
                {
                    // An item passes when the filter is null or empty, or when its label or
                    // address contains the text, ignoring case. With the filter "park", an item
                    // labelled "Central Park" passes, and one labelled "Zoo" at "1 Main St" does
                    // not.
                    MapLocationList tempList = new MapLocationList
                        (
                            sel.Where
                            (
                                x =>
                                (
                                    !string.IsNullOrEmpty(textFilter) &&
                                    (
                                        (x.MapLocationLabel != null && x.MapLocationLabel.ToLower().Contains(textFilter.ToLower())) ||
                                        (x.MapLocationAddress != null && x.MapLocationAddress.ToLower().Contains(textFilter.ToLower()))
                                    )
                                )
                                ||
                                string.IsNullOrEmpty(textFilter)
                            )
                            .ToList()
                        )
                        {
                            Title = sel.Title,
                            LocationType = sel.LocationType
                        };

                    // Groups left with no matching items are dropped, so they appear neither in
                    // the list nor as pins.
                    if (tempList.Count > 0)
                    {
                        _currentLocations.Add(tempList);
                    }
                }
            }

            // Filter location list
            ListView.LocationList = new ObservableCollection<MapLocationList>(_currentLocations);
        }

        /// <summary>
        /// Clears all pins first, so the map always mirrors the list passed in, and a null or empty
        /// list leaves it bare. Locations are converted one at a time, each awaited before the
        /// next, using the group type's pin image when there is one. refreshPins is passed to
        /// ToMapPin unchanged.
        /// </summary>
        public async Task SetMapPinsAsync(List<MapLocationList> locations, bool refreshPins = false)
        {
            MapView?.ClearPins();

            var bmk = new Benchmark("SetMapPinsAsync");
            if (locations != null && locations.Count > 0)
            {
                foreach (var locGrouping in locations)
                {
                    foreach (var loc in locGrouping)
                    {

                        var locPin = await loc.ToMapPin(locGrouping.LocationType?.PinImageLocation, refreshPins);

                        MapView?.AddPin(locPin);
                    }
                }
            }
            bmk.Report();
        }
        #endregion

        protected virtual async Task<Page> GetLocationDetailsPage(MapLocation location)
        {
            // Yields once so the method stays asynchronous. Subclasses may return a different
            // page.
            await Task.Yield();
            
            var page = new MapLocationSimpleDetailsPage(location);

            // A null location still yields a page, only without a title.
            if (location != null)
            {
                page.Title = location.MapLocationLabel;
            }

            return page;
        }
	}
}
