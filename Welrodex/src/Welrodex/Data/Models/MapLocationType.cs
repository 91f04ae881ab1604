/*
 * Describes a category of map locations as an SQLite row with a name, order, pin image and colour
 * strings. The colour and pin properties turn those raw strings into Xamarin.Forms colours and
 * full image paths through DynamicStyles, falling back to the group header defaults. IsSelected is
 * a filter flag that is not stored and raises PropertyChanged so bound views update.
 */
using WELRODEX.Dynamic;
using WELRODEX.Utilities;
using SQLite;
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace WELRODEX.Data.Models
{
    public class MapLocationType : INotifyPropertyChanged
    {
        [PrimaryKey]
        public Guid MapLocationTypeId { get; set; }

        public string MapLocationTypeName  { get; set; }
        
        public string MapLocationTypePinImage  { get; set; }
        public int MapLocationTypeOrder  { get; set; }
        public string MapLocationTypeBackgroundColor  { get; set; }
        public string MapLocationTypeTextColor  { get; set; }
        
        /// <summary>
        /// Include a background color to be used with this location type, can either be that given by the data or a static default
        /// </summary>
        public Color BackgroundColor
        {
            get { return DynamicStyles.GetDynamicColor(MapLocationTypeBackgroundColor, DynamicStyles.MapLocationListGroupHeaderContainerBackColor); }
        }

        /// <summary>
        /// The text color is either the locationType or static header
        /// </summary>
        public Color TextColor
        {
            get { return DynamicStyles.GetDynamicColor(MapLocationTypeTextColor, DynamicStyles.MapLocationListGroupHeaderContainerTextColor); }
        }

        public string PinImageLocation
        {
            // The stored value goes through DynamicStyles.GetSegmentedValue before being made a
            // full path, while HasIconImage checks only the raw stored string.
            get { return WelrodexShared.RelativePathToFullPath(DynamicStyles.GetSegmentedValue(MapLocationTypePinImage)); }
        }

        /// <summary>
        /// Whether or not there is a non-empty icon image listed
        /// </summary>
        public bool HasIconImage
        {
            get { return !string.IsNullOrEmpty(MapLocationTypePinImage); }
        }



        /// <summary>
        /// Defaults to true, so every type starts out shown until the filter clears it.
        /// </summary>
        private bool _isSelected = true;

        /// <summary>
        /// Whether or not this type is currently being filtered
        /// </summary>
        [Ignore]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Fires on every set, even when the value is unchanged.
                OnPropertyChanged("IsSelected");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
