/*
 * Groups map locations under one location type for list display, with a title and header colours.
 * The colours come from LocationType when it is set, otherwise from the DynamicStyles group header
 * defaults. MapLocation.OnClick builds one of these around a single location.
 */
using WELRODEX.Dynamic;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace WELRODEX.Data.Models
{
    /// <summary>
    /// A collection of map locations of the same location type
    /// </summary>
    public class MapLocationList : ObservableCollection<MapLocation>
    {

        public MapLocationList()
            : base()
        {
        }

        /// <summary>
        /// Constructs a group from a list of locations, all of which much have the same locationType
        /// </summary>
        /// <param name="locations"></param>
        public MapLocationList(IEnumerable<MapLocation> locations)
            : base(locations)
        {
        }

        /// <summary>
        /// locationType must not be null, because its name is read here to set Title.
        /// </summary>
        public MapLocationList(MapLocationType locationType)
            : base()
        {
            LocationType = locationType;

            Title = locationType.MapLocationTypeName;
        }


        public string Title { get; set; }

        /// <summary>
        /// The background color is either the locationType or static header
        /// </summary>
        public Color BackgroundColor
        {
            // The style default is used only when LocationType is null. A set type always supplies
            // its own colour, which itself falls back to the same default.
            get { return LocationType?.BackgroundColor ?? DynamicStyles.MapLocationListGroupHeaderContainerBackColor; }
        }

        /// <summary>
        /// The text color is either the locationType or static header
        /// </summary>
        public Color TextColor
        {
            get { return LocationType?.TextColor  ?? DynamicStyles.MapLocationListGroupHeaderContainerTextColor; }
        }

        /// <summary>
        /// Each MapLocationList represents one MapLocationType (category) of MapLocations, this is the one type for all locations
        /// </summary>
        public MapLocationType LocationType { get; set; }

    }
}
