/*
 * Stores one map location as an SQLite row and derives its display and map behaviour from those
 * fields. Opening hours are parsed from an HHMM-HHMM string. They are then shifted into device
 * time using the location's time zone, which is looked up from its coordinates and cached in
 * _timeZone. A map pin is built from the location type's pin image and cached in MapPin. The
 * starting position prefers that pin, then stored coordinates, then geocoding of the address.
 * Clicking requests location permission, builds the pin, and opens either the owning map or a
 * split page holding only this location.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using SQLite;
using WELRODEX.Abstractions;
using Xamarin.Forms.Maps;
using WELRODEX.Forms.Components;
using WELRODEX.Data.Lib;
using WELRODEX.Forms.Pages;
using System.Net;
using Xamarin.Forms;
using System.IO;
using WELRODEX.Utilities;
using GeoTimeZone;
using WELRODEX.Dynamic;

namespace WELRODEX.Data.Models
{
    public class MapLocation : WelrodexClickListener, ISortableByText
    {
        // Store the time zone for the instance
        private TimeZoneInfo _timeZone;

        [PrimaryKey]
        public Guid MapLocationId { get; set; }

        /// <summary>
        /// Id of the map this location belongs to; OnClick loads that map and shows a standalone
        /// split page when none is found.
        /// </summary>
        public Guid MapLocationMapId { get; set; }

        public Guid MapLocationChildMapId { get; set; }

        /// <summary>
        /// Resolved through GetMapLocationType to pick the pin image in ToMapPin and the group
        /// title in OnClick.
        /// </summary>
        public Guid MapLocationTypeId { get; set; }


        public string MapLocationLabel { get; set; }
        

        public string MapLocationAddress { get; set; }

        /// <summary>
        /// When set, Navigate sends this address to the external map app instead of
        /// MapLocationAddress, even if MapLocationPreferAddressForExternalMap is false.
        /// </summary>
        public string MapLocationGeolocationAddress { get; set; }


        public double MapLocationLongitude { get; set; }

        public double MapLocationLatitude { get; set; }


        public string MapLocationPhoneNumber { get; set; }

        public string MapLocationFax { get; set; }

        public string MapLocationUrl { get; set; }

        public string MapLocationDescriptionSource { get; set; }

        public string MapLocationFeaturedImage { get; set; }

        /// <summary>
        /// Radius in meters for the starting map region; a value within 0.00001 of zero makes
        /// GetStartingRegion use Map.USER_INITIAL_DISTANCE instead.
        /// </summary>
        public double MapLocationStartingDistance { get; set; }

        // Valid string can be 1030-2030
        public string MapLocationHours { get; set; }
        
        public string MapLocationSecondaryPhoneNumber { get; set; }

        public string MapLocationSecondaryFax { get; set; }

        /// <summary>
        /// Makes Navigate search by address even when only MapLocationAddress is set and no
        /// geolocation address exists.
        /// </summary>
        public bool MapLocationPreferAddressForExternalMap { get; set; }

        /// <summary>
        /// The string is split on a hyphen or an en dash and any parts after the second are
        /// ignored. The result is null when the string is empty or has fewer than two parts.
        /// </summary>
        public Tuple<TimeSpan, TimeSpan> OpenHours
        {
            get
            {
                if(string.IsNullOrEmpty(MapLocationHours))
                {
                    return null;
                }

                string[] timeRangeItems = MapLocationHours.Trim().Split(new char[] {'-','–' });
                               
                int startHour, stopHour;

                // A part that int.TryParse rejects also gives null, so "10:30-20:30" has no valid
                // hours because of the colons.
                if (timeRangeItems.Length < 2 || !int.TryParse(timeRangeItems[0].Trim(), out startHour)|| !int.TryParse(timeRangeItems[1].Trim(), out stopHour) )
                {
                    return null;
                }
                

                // The last two digits are minutes and the rest are hours, so "930-1700" becomes
                // 9:30 to 17:00.
                int startMinute = startHour % 100;
                int stopMinute = stopHour % 100;

                startHour = startHour / 100;
                stopHour = stopHour / 100;
                

                var start = new TimeSpan(startHour, startMinute, 0);
                var stop = new TimeSpan(stopHour, stopMinute, 0);

                return new Tuple<TimeSpan, TimeSpan>(start, stop);
            }
        }

        /// <summary>
        /// OpenHours is not cached, so each read parses MapLocationHours again.
        /// </summary>
        public bool HasValidOpenHours
        {
            get
            {
                return OpenHours != null;
            }
        }

        /// <summary>
        /// A new Phone is built on every read, and null is returned when the number is empty;
        /// SecondaryPhone follows the same rule.
        /// </summary>
        public Phone Phone
        {
            get
            {
                if(!string.IsNullOrEmpty(MapLocationPhoneNumber))
                {
                    return new Phone {
                        PhoneNumber = MapLocationPhoneNumber
                    };
                }

                return null;
            }
        }

        public Phone SecondaryPhone
        {
            get
            {
                if (!string.IsNullOrEmpty(MapLocationSecondaryPhoneNumber))
                {
                    return new Phone
                    {
                        PhoneNumber = MapLocationSecondaryPhoneNumber
                    };
                }

                return null;
            }
        }

        /// <summary>
        /// Shows the location's opening hours on the device's clock, and is null whenever OpenHours
        /// is null.
        /// </summary>
        public Tuple<TimeSpan, TimeSpan> LocalOpenHours
        {
            get
            {
                // Don't continue if there arent any open hours
                if (OpenHours == null)
                    return OpenHours;
                
                // Calculate the local time based on the offset from the local time to the current time
                var currentTime = LocalizedDateTimeNow;
                // Offset between the location's clock and the device clock. For a location three
                // hours ahead, 10:30–20:30 becomes 7:30–17:30 on the device.
                var auxiliaryCalcTime = currentTime - DateTime.Now;
                var localizedStartTime = OpenHours.Item1 - auxiliaryCalcTime;
                var localizedEndTime = OpenHours.Item2 - auxiliaryCalcTime;
                
                // If the hours are negative, increment a day
                if (localizedStartTime < TimeSpan.Zero)
                {
                    // Example: a location 12 hours ahead that opens at 8:00 gives -4 hours, which
                    // becomes 20:00 after adding a day. The end is shifted by the same day, so the
                    // range keeps its length.
                    localizedStartTime = localizedStartTime.Add(new TimeSpan(1, 0,0,0));
                    localizedEndTime = localizedEndTime.Add(new TimeSpan(1, 0, 0, 0));
                }

                // Clear the seconds and milliseconds
                localizedStartTime = new TimeSpan(localizedStartTime.Days, localizedStartTime.Hours, localizedStartTime.Minutes, 0, 0);
                // The two clock reads above happen at slightly different moments, so the offset
                // carries stray seconds and ticks that are dropped here.
                localizedEndTime = new TimeSpan(localizedEndTime.Days, localizedEndTime.Hours, localizedEndTime.Minutes, 0, 0);
                
                return new Tuple<TimeSpan, TimeSpan>(localizedStartTime, localizedEndTime);
            }
        }

        /// <summary>
        /// Get the timezone of the location when given a latitude and longitude
        /// Can be null for a bad latitude and longitude
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            get
            {
                // Return the cached time zone if found
                if (_timeZone != null)
                    return _timeZone;

                // Don't continue if the coordinates are 0
                if (Math.Abs(MapLocationLongitude) + Math.Abs(MapLocationLatitude) <= 0)
                    return null;

                // A bad coordinate may return an empty string
                var timeZoneId = TimeZoneLookup.GetTimeZone(MapLocationLatitude, MapLocationLongitude).Result;

                // Only the returned value is stored, so a null result leaves _timeZone empty and
                // the lookup runs again on the next read.
                return _timeZone = WelrodexShared.FindSystemTimeZoneById(timeZoneId);
            }
        }
        
        /// <summary>
        /// Get the date time in the local timezone of the location based on its coordinates
        /// </summary>
        public DateTime LocalizedDateTimeNow
        {
            get
            {
                // Falls back to device local time when both coordinates are zero or no zone was
                // found. In that case LocalOpenHours returns the hours unshifted.
                if (Math.Abs(MapLocationLongitude) + Math.Abs(MapLocationLatitude) > 0 && TimeZone != null)
                    return TimeZoneInfo.ConvertTime(DateTime.UtcNow, TimeZone);
                else
                    return DateTime.Now;
            }
        }

        /// <summary>
        ///     Adds this map location and returns its id
        /// </summary>
        /// <returns></returns>
        public new async Task<Guid> AddAsync()
        {
            // Declared with new, so it hides the base class's AddAsync and runs only when called
            // through a MapLocation reference. It returns the id given by
            // MapLocationLib.AddMapLocationAsync.
            return await MapLocationLib.AddMapLocationAsync(this);
        }

        public string TimeZoneDisplayLabel
        {
            // Wraps the zone's standard name in parentheses, or yields an empty string when no
            // zone is known.
            get { return TimeZone != null ? string.Format("({0})", TimeZone.StandardName) : string.Empty; }
        }

        /// <summary>
        /// The map pin used when plotting this location
        /// </summary>
        [Ignore]
        public WelrodexMapPin MapPin { get; private set; }


        /// <summary>
        /// Turns this data object into a MapPin using the pin image of its location type
        /// </summary>
        /// <returns>The MapPin for this location.</returns>
        public async Task<WelrodexMapPin> ToMapPin()
        {
            // Uses the type's PinImageLocation with refreshPins left false, so an already cached
            // pin is returned unchanged even if the type's image differs.
            MapLocationType locationType = await GetMapLocationType();
            return await ToMapPin(locationType?.PinImageLocation);
        }

        /// <summary>
        /// Turns this data object into a MapPin with a custom image
        /// </summary>
        /// <param name="pinImageLocation">The image to be used for the map pin</param>
        /// <param name="refreshPins">Force the pin to refresh and create a new MapPin with the new image</param>
        /// <returns></returns>
        public async Task<WelrodexMapPin> ToMapPin(string pinImageLocation, bool refreshPins = false)
        {
            // If we are not replacing the pin and have cached it, return our cached pin
            if (!refreshPins && MapPin != null)
                return MapPin;

            // All types are currently Pins
            WelrodexMapPin pin = new WelrodexMapPin
            {
                MarkerId = WelrodexShared.HashStringToGuid(MapLocationId.ToString() + pinImageLocation ?? string.Empty),
                PinId = MapLocationId,
                Type = PinType.Place,
                Position = await GetStartingPositionAsync(),
                Label = MapLocationLabel,
                Address = MapLocationAddress,
                MapLocation = this,
                PinImage = pinImageLocation // If the image is null we will use the DynamicStyles default
            };

            // GetStartingPositionAsync ran before this assignment, so a refreshed pin keeps the
            // previous pin's position. The MarkerId hash includes the image, so a new image gives
            // a new marker id. From here on, both starting-position methods return this pin's
            // position.
            MapPin = pin;

            return pin;
        }
        
        /// <summary>
        /// Opens the platform map app at this location. On platforms other than iOS and Android no
        /// URI is built and nothing opens.
        /// </summary>
        public void Navigate()
        {
            string navUri = string.Empty;

            // I am very sad that WebUtility.UrlEncode handles white space as a plus

            string addressString = !string.IsNullOrEmpty(MapLocationGeolocationAddress) ? MapLocationGeolocationAddress : MapLocationAddress;

            switch(Device.RuntimePlatform)
            {
                case Device.iOS:
                    // An address query is used only when an address exists and either the
                    // preference flag is set or a geolocation address is present. For example,
                    // with only MapLocationAddress set and the flag off, the coordinates are sent
                    // instead.
                    if (!string.IsNullOrEmpty(addressString) && (MapLocationPreferAddressForExternalMap || !string.IsNullOrEmpty(MapLocationGeolocationAddress)))
                        navUri = string.Format("http://maps.apple.com/?q={0}", WebUtility.UrlEncode(addressString));
                    else
                        navUri = string.Format("http://maps.apple.com/?ll={0},{1}", MapLocationLatitude.ToString(CultureInfo.InvariantCulture), MapLocationLongitude.ToString(CultureInfo.InvariantCulture));
                    break;
                case Device.Android:
                    // Same choice as on iOS, written as a geo: URI in which 0,0 together with q
                    // asks the map app to search for the address.
                    if (!string.IsNullOrEmpty(addressString) && (MapLocationPreferAddressForExternalMap || !string.IsNullOrEmpty(MapLocationGeolocationAddress)))
                        navUri = string.Format("geo:0,0?q={0}", WebUtility.UrlEncode(addressString));
                    else
                        navUri = string.Format("geo:{0},{1}", MapLocationLatitude.ToString(CultureInfo.InvariantCulture), MapLocationLongitude.ToString(CultureInfo.InvariantCulture));
                    break;
            }

            if(!string.IsNullOrEmpty(navUri))
                Device.OpenUri(new Uri(navUri));
        }

        /// <summary>
        /// Returns true if this map location has coordinates
        /// </summary>
        public bool HasCoordinates
        {
            get
            {
                // Both values must be at least 0.00001 away from zero, so a location with either
                // coordinate at exactly 0 counts as having none.
                if (Math.Abs(MapLocationLatitude) >= 0.00001 && Math.Abs(MapLocationLongitude) >= 0.00001)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns the gps coordinates that should be used as the starting position
        /// The display pin location may be a custom lat/lon if there is one defined.
        /// If not attempts to retrieve from the stored lat/long, if there isn't one attempts to
        /// rerieve it over the network, and if that is _also_ offline, returns a default coordinate
        /// </summary>
        /// <returns></returns>
        public async Task<Position> GetStartingPositionAsync()
        {
            // If the pin has been created return it's lat long
            if (MapPin != null)
            {
                return MapPin.Position;
            }

            // If there are coordinates return
            if (HasCoordinates)
            {
                return new Position(MapLocationLatitude, MapLocationLongitude);
            }

            // geolocation services requires this permission
            if (!string.IsNullOrEmpty(MapLocationAddress) && await PermissionsManager.RequestLocationPermissionAsync())
            {
                try
                {
                    // Geocoding runs only when an address exists and location permission is
                    // granted. Nothing is stored, so each call geocodes again until a pin has been
                    // cached.
                    var geolocator = new Geocoder();

                    // Attempt to retrieve geocoordinates for the address
                    IEnumerable<Position> approximateLocations = await geolocator.GetPositionsForAddressAsync(MapLocationAddress);
                    IList<Position> podLocations = new List<Position>(approximateLocations);

                    // An empty geocoder result makes this index throw, and the catch below turns
                    // that into the 0,0 fallback, just like a network failure.
                    return podLocations[0];
                }
                catch (Exception)
                {
                    // This means there is no coordinates/offline and return a default map point
                }
            }

            // Finally if anything above failed, return a default coordinate 0,0
            return new Position(0, 0);
        }

        /// <summary>
        /// Returns the starting location of the map
        /// The display pin location may be a custom lat/lon if there is one defined.
        /// If not attempts to retrieve from the stored lat/long, and if there isn't one
        /// returns the US_CENTER_LOCATION
        /// </summary>
        /// <returns></returns>
        public Position GetStartingPosition()
        {
            // If the pin has been created return it's lat long
            if (MapPin != null)
            {
                return MapPin.Position;
            }

            // If there are coordinates return, otherwise return the center of the US
            if(HasCoordinates)
            {
                // We don't have a saved pin, so instead use the actual longitude and latitude
                return new Position(MapLocationLatitude, MapLocationLongitude);
            }
            else
            {
                // Unlike the async variant, this never geocodes and falls back to
                // Map.US_CENTER_LOCATION instead of 0,0.
                return Map.US_CENTER_LOCATION;
            }
        }

        /// <summary>
        /// Generates a new map location distance to be used as the initial mapspan region
        /// </summary>
        /// <returns></returns>
        public MapSpan GetStartingRegion()
        {
            // Example: a MapLocationStartingDistance of 500 centres a 500 m radius on the starting
            // position, while 0 uses Map.USER_INITIAL_DISTANCE.
            return MapSpan.FromCenterAndRadius(GetStartingPosition(), Math.Abs(MapLocationStartingDistance) < 0.00001 ? Map.USER_INITIAL_DISTANCE : new Distance(MapLocationStartingDistance));
        }

        /// <summary>
        /// Returns this location's MapLocationType by looking for a matching Id in its Map's MapLocationTypes
        /// </summary>
        /// <returns>The location's MapLocationType</returns>
        public async Task<MapLocationType> GetMapLocationType()
        {
            // Looks the type up by MapLocationTypeId; OnClick reads the result with
            // null-conditional access.
            return await MapLocationTypeLib.GetMapLocationTypeAsync(MapLocationTypeId);
        }

        /// <summary>
        /// A new FileImageSource is built on every read, and its path comes from DynamicStyles, so
        /// every location shares the same icon.
        /// </summary>
        public ImageSource InfoIconImageSource
        {
            get
            {
                return new FileImageSource
                {
                    File = FullInfoIconImageUrl
                };
            }
        }

        public string FullInfoIconImageUrl
        {
            get
            {
                return WelrodexShared.RelativePathToFullPath(DynamicStyles.MapLocationInfoIconImage);
            }
        }

        public override string DefaultTitleOverride
        {
            get { return MapLocationLabel; }
        }

        /// <summary>
        /// Throws when location permission is denied. ToMapPin runs first so the pin and its
        /// position are cached before any map page reads them.
        /// </summary>
        public override async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete, bool presentedModally = false)
        {
            // Request our location permissions
            if (await PermissionsManager.RequestLocationPermissionAsync())
            {
                // Update our map pins as well before we attempt to load the Map
                // This will ensure the geolocation services are called and populates the pin to the map
                await ToMapPin();

                // Retrieve the map assigned to this location and call the click
                Map map = await MapLib.GetMapAsync(MapLocationMapId);

                if (map != null)
                {
                    await map.OnClick(onNavigation, this, titleOverride ?? MapLocationLabel, parentContent?.ContentUseAlternatePresentation ?? false, SetComplete);
                }
                else // If the location map is null we shouldn't store the location's id as the mapId so handle this case
                {
                    // With no map, a single group holding only this location is built and titled
                    // with its type name, or an empty string when the type is missing.
                    var locationCollections = new List<MapLocationList>();

                    MapLocationType locationType = await GetMapLocationType();

                    MapLocationList locationList = new MapLocationList
                    {
                        Title = locationType?.MapLocationTypeName ?? string.Empty,
                        LocationType = locationType
                    };

                    locationList.Add(this);
                    locationCollections.Add(locationList);

                    // SetComplete(true) is signalled before the split page is pushed; in the map
                    // branch SetComplete is passed on to Map.OnClick instead.
                    await SetComplete(true);

                    MapSplitPage mapSplitPage = new MapSplitPage(null, locationCollections, this)
                    {
                        Title = titleOverride ?? MapLocationLabel
                    };
                    await onNavigation(mapSplitPage);
                }
            }
            else
            {
                throw new Exception("Location permission denied.");
            }
        }

        public override bool Equals(object obj)
        {
            // Only objects whose runtime type is exactly MapLocation can be equal, and they are
            // compared by MapLocationId alone, so two rows with the same id but different fields
            // are equal.
            if (obj == null || obj.GetType() != typeof(MapLocation))
            {
                return false;
            }

            return ((MapLocation)obj).MapLocationId == MapLocationId;
        }

        public override int GetHashCode()
        {
            return MapLocationId.GetHashCode();
        }

        /// <summary>
        /// Returns the map location label for sorting by alphabetical order
        /// </summary>
        public string TextToSort
        {
            get { return MapLocationLabel; }
        }
    }
}
