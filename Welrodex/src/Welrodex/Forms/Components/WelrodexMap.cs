/*
 * A map that keeps its own list of custom pins and reports changes to that list through the
 * OnPinAdd and OnPinsClear callbacks. MoveToAndSelectLocation moves the visible region and then
 * raises SelectPin, using as sender the pin that GetPinForLocation finds by comparing MapLocation
 * values. FindAndMoveToUserLocation asks for location permission, resolves a geolocator and, once
 * a position arrives, centres the map on it on the main thread. CalculateBoundingCoordinates works
 * out the left and right longitude edges of a span and wraps them across the ±180 line.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using XLabs.Ioc;
using XLabs.Platform.Services.Geolocation;
using WELRODEX.Data.Models;

namespace WELRODEX.Forms.Components
{
    public class WelrodexMap : Xamarin.Forms.Maps.Map
    {
        private IGeolocator _geolocator { get; set; }
        public List<WelrodexMapPin> CustomPins
        {
            get
            {
                // The list is created on first read, so the getter never returns null, even after
                // null is assigned through the setter.
                return _customPins = _customPins ?? new List<WelrodexMapPin>();
            }
            set
            {
                _customPins = value;
            }
        }

        private List<WelrodexMapPin> _customPins;

        /// <summary>
        /// Callback invoked when a pin got added.
        /// </summary>
        public Action<WelrodexMapPin> OnPinAdd;

        /// <summary>
        /// Callback invoked when all pins have been cleared.
        /// </summary>
        public Action OnPinsClear;

        /// <summary>
        /// Add pin
        /// </summary>
        /// <param name="pin">Pin.</param>
        public void AddPin(WelrodexMapPin pin)
        {
            // The pin is added before the callback runs, so a handler already sees it in
            // CustomPins.
            CustomPins.Add(pin);

            if (this.OnPinAdd != null)
                this.OnPinAdd(pin);
        }

        /// <summary>
        /// Removes the pins.
        /// </summary>
        public void ClearPins()
        {
            // The list is emptied before OnPinsClear runs, so a handler sees an empty CustomPins.
            CustomPins.Clear();

            if (this.OnPinsClear != null)
                this.OnPinsClear();
        }

        /// <summary>
        /// Select a specific pin.
        /// </summary>
        public event EventHandler SelectPin;

        /// <summary>
        /// Gets the select pin invocations.
        /// </summary>
        /// <returns>The select pin invocations.</returns>
        public Delegate[] GetSelectPinInvocations ()
        {
            // Returns null rather than an empty array when nothing is subscribed, so callers must
            // check for null.
            if (this.SelectPin != null)
                return this.SelectPin.GetInvocationList();

            return null;
        }

        /// <summary>
        /// Occurs when on callout action tapped.
        /// </summary>
        public Func<WelrodexMapPin, Task> OnCalloutActionTapped { get; set; }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        public void MoveToAndSelectLocation(MapLocation location)
        {
            if (location == null)
                return;

            // The region moves before SelectPin is raised. The sender is null when no custom pin
            // matches the location.
            this.MoveToRegion(location.GetStartingRegion());

            if (this.SelectPin != null)
                this.SelectPin(GetPinForLocation(location), null);
        }

        public WelrodexMapPin GetPinForLocation(MapLocation location)
        {
            // A linear scan that returns the first pin whose MapLocation equals the argument, or
            // null when none does.
            foreach (var pin in CustomPins)
            {
                if (pin.MapLocation.Equals(location))
                    return pin;
            }

            return null;
        }

        public async Task FindAndMoveToUserLocation()
        {
            // When permission is refused, the method returns without moving the map.
            if (await WELRODEX.Utilities.PermissionsManager.RequestLocationPermissionAsync())
            {
                _geolocator = Resolver.Resolve<IGeolocator>();

                // The continuation runs whatever the task's outcome. A faulted or cancelled lookup
                // leaves the map unmoved, and the await does not throw for it.
                await _geolocator.GetPositionAsync(10000)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            // The move is posted to the main thread because the continuation may
                            // run on a thread-pool thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                this.MoveToRegion(MapSpan.FromCenterAndRadius(new Xamarin.Forms.Maps.Position(t.Result.Latitude, t.Result.Longitude), WELRODEX.Data.Models.Map.USER_INITIAL_DISTANCE));
                            });
                        }
                    });
            }
        }

        /// <summary>
        /// https://stackoverflow.com/questions/1253499/simple-calculations-for-working-with-lat-lon-and-km-distance
        /// </summary>
        /// <param name="region">Region.</param>
        private static void CalculateBoundingCoordinates(MapSpan region)
        {
            var center = region.Center;

            // The span's degree sizes are halved, so the edges lie half a width each side of the
            // centre.
            var halfHeightDegrees = region.LatitudeDegrees / 2;
            var halfWidthDegrees = region.LongitudeDegrees / 2;

            var left = center.Longitude - halfWidthDegrees;
            var right = center.Longitude + halfWidthDegrees;

            // Adjust the bounding box to account for the international dateline
            if (left < -180) left = 180 + (180 + left);
            // For example, a 10-degree-wide span centred at longitude 178 gives right = 183, which
            // wraps to (183 - 180) - 180 = -177. A left edge of -183 becomes 180 + (180 - 183) =
            // 177.
            if (right > 180) right = (right - 180) - 180;
        }
    }
}
