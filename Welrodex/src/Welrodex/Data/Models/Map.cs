/*
 * Stores a map's start settings as an SQLite row and opens a map page when tapped. All OnClick
 * overloads end in the one that takes a starting location. That overload asks for location
 * permission, lets a resolved ICustomFunctionality supply a page first, and otherwise builds a
 * split or full page according to MapUseSplitView. GetLocations loads and caches the map's pins,
 * grouped by location type, and AllPinsRegion reads only that cache.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using SQLite;
using Xamarin.Forms.Maps;
using WELRODEX.Data.Lib;
using WELRODEX.Forms.Pages;

namespace WELRODEX.Data.Models
{
	public class Map : WelrodexClickListener
	{
		#region Properties

		[PrimaryKey]
		public Guid MapId { get; set; }
		public string MapName { get; set; }
		public double MapStartingLatitude { get; set; }
		public double MapStartingLongitude { get; set; }
		public double MapStartingDistance { get; set; }
		public bool MapUseSplitView { get; set; }

		#endregion

		#region Fields

		/// <summary>
		/// GetLocations fills this cache; null means not loaded yet, while an empty list means
		/// loaded with no pins.
		/// </summary>
		private List<MapLocationList> _locations = null;

		#endregion

		#region Constants

		public static readonly Position US_CENTER_LOCATION = new Position(39.8283, -98.5795);
		/// <summary>
		/// Distance takes metres, so this radius is about 2,186 km.
		/// </summary>
		public static readonly Distance US_RADIUS_DISTANCE = new Distance(2185973.0);
		public static readonly Distance USER_INITIAL_DISTANCE = new Distance(4593.0);

		#endregion

		#region Methods

		public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, MapLocation startingLocation, string titleOverride)
		{
			await OnClick(onNavigation, startingLocation, titleOverride, false);
		}

		public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, MapLocation startingLocation, string titleOverride, bool useAlternatePresentation)
		{
			// Supplies a SetComplete that does nothing, so the main overload can call it
			// unconditionally.
			await OnClick(onNavigation, useAlternatePresentation, titleOverride, null, async (bool c) => { await Task.Yield(); }, false, startingLocation);
		}

		public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, MapLocation startingLocation, string titleOverride, bool useAlternatePresentation, Func<bool, Task> SetComplete)
		{
			await OnClick(onNavigation, useAlternatePresentation, titleOverride, null, SetComplete, false, startingLocation);
		}

		public override string DefaultTitleOverride
		{
			get { return MapName; }
		}

		public override async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, Content parentContent, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete, bool presentedModally = false)
		{
			// Uses the parent content's presentation flag, or false when there is no parent, and
			// passes no starting location.
			await OnClick(onNavigation, parentContent?.ContentUseAlternatePresentation ?? false, titleOverride, callingPage, SetComplete, presentedModally, null);
		}

		public async Task OnClick(Func<Xamarin.Forms.Page, Task> onNavigation, bool useAlternatePresentation, string titleOverride, Xamarin.Forms.Page callingPage, Func<bool, Task> SetComplete, bool presentedModally, MapLocation startingLocation)
		{
			if (await Utilities.PermissionsManager.RequestLocationPermissionAsync())
			{
				var customFunctionality = XLabs.Ioc.Resolver.Resolve<Abstractions.ICustomFunctionality>();

				if (customFunctionality != null)
				{
					var customMapPage = await customFunctionality.GetMapPage(this, await GetLocations(), startingLocation);

					if (customMapPage != null)
					{
						// A custom page gets titleOverride as it is, while the built-in pages fall
						// back to MapName when it is null.
						customMapPage.Title = titleOverride;
						await SetComplete(true);
						await onNavigation(customMapPage);
						return;
					}
				}

				// SetComplete(true) is awaited before GetLocations and page construction below.
				await SetComplete(true);
				Xamarin.Forms.Page page;

				if (MapUseSplitView)
				{
					page = new MapSplitPage(this, await GetLocations(), startingLocation)
					{
						Title = titleOverride ?? MapName
					};
				}
				else
				{
					page = new MapFullPage(this, await GetLocations(), startingLocation, useAlternatePresentation)
					{
						Title = titleOverride ?? MapName
					};
				}

				await onNavigation(page);
			}
			else
			{
				throw new Exception("Location permission denied.");
			}
		}

		public async Task<List<MapLocationList>> GetLocations()
		{
			if (_locations != null)
				return _locations;

			var locationCollections = new List<MapLocationList>();
			var locationTypes = await MapLocationTypeLib.GetMapLocationTypesByMapIdAsync(MapId);

			// Each location type costs one more query, and types with no locations are left out,
			// so only non-empty groups get a title.
			foreach (var locationType in locationTypes)
			{
				var locations = await MapLocationLib.GetMapLocationsByMapIdAndTypeIdAsync(MapId, locationType.MapLocationTypeId);
				if (locations != null && locations.Count > 0)
				{
					var locationCollection = new MapLocationList() { Title = locationType.MapLocationTypeName, LocationType = locationType };
					foreach (var loc in locations)
						locationCollection.Add(loc);

					locationCollections.Add(locationCollection);
				}
			}

			// The result is cached even when empty and is never reloaded on this instance, so
			// seeing later data changes needs a new Map.
			return _locations = locationCollections;
		}

		public Position GetStartingPosition()
		{
			// Both coordinates must be at least 0.00001 from zero; for example, latitude 0 with
			// longitude 30 counts as unset and yields the US centre.
			if (Math.Abs(MapStartingLatitude) >= 0.00001 && Math.Abs(MapStartingLongitude) >= 0.00001)
				return new Position(this.MapStartingLatitude, this.MapStartingLongitude);

			return US_CENTER_LOCATION;
		}

		public MapSpan GetStartingRegion()
		{
			// The radius falls back separately from the position: a stored position with distance
			// 0 gets the US radius around that position.
			return MapSpan.FromCenterAndRadius(GetStartingPosition(), Math.Abs(MapStartingDistance) < .00001 ? US_RADIUS_DISTANCE : new Distance(MapStartingDistance));
		}

		public static MapSpan USStartingRegion
		{
			get
			{
				return MapSpan.FromCenterAndRadius(US_CENTER_LOCATION, US_RADIUS_DISTANCE);
			}
		}

		public MapSpan AllPinsRegion
		{
			get
			{
				// Until GetLocations has run, the region is the US one, even if the map has pins.
				if (_locations == null)
					return USStartingRegion;

				var latitudes = new List<double>();
				var longitudes = new List<double>();

				foreach (var locationList in _locations)
				{
					foreach (var location in locationList)
					{
						latitudes.Add(location.MapLocationLatitude);
						longitudes.Add(location.MapLocationLongitude);
					}
				}

				if (latitudes.Count == 0)
					return USStartingRegion;

				var minLatitude = latitudes.Min();
				var maxLatitude = latitudes.Max();
				var minLongitude = longitudes.Min();
				var maxLongitude = longitudes.Max();

				// The centre is the midpoint of the pins' bounding box; pins at (10, 20) and (12,
				// 24) give (11, 22).
				double latitude = (minLatitude + maxLatitude) / 2;
				double longitude = (minLongitude + maxLongitude) / 2;
				// The radius is the whole distance between the box's minimum and maximum corners,
				// so the span is wider than the box; a single pin gives corners that coincide.
				var radius = DistanceCalculation.GeoCodeCalc.CalcDistance(minLatitude, minLongitude, maxLatitude, maxLongitude, DistanceCalculation.GeoCodeCalcMeasurement.Kilometers);

				return MapSpan.FromCenterAndRadius(new Position(latitude, longitude), Distance.FromKilometers(radius));
			}
		}


		#endregion
	}
}
