/*
 * Describes one configuration entry, with a list wrapper holding many of them. The entry's enabled
 * flag alone decides its display colours: white, black and blue when enabled, and grey tones
 * otherwise.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace WELRODEX.Data.Models
{
    public class InitialConfiguration
    {
        public bool ConfigurationEnabled { get; set; }
        public bool ConfigurationOfflinePrompt { get; set; }
        public string ConfigurationFileName { get; set; }
        public string ConfigurationPath { get; set; }
        public string ConfigurationIconPath { get; set; }
        public byte[] ConfigurationIcon { get; set; }
        public string ConfigurationTile { get; set; }
        public string ConfigurationDescription { get; set; }
        public string ConfigurationVersion { get; set; }
        public string ConfigurationSize { get; set; }
        public string ConfigurationETag { get; set; }

        /// <summary>
        /// Read-only, and recomputed from ConfigurationEnabled on every get, so there is no setter;
        /// the class raises no change notification when the flag flips.
        /// </summary>
        public Color ConfigurationBackgroundColor
        {
            get
            {
                return (ConfigurationEnabled) ? Color.White : Color.LightGray;
            }
        }
        public Color ConfigurationTextColor
        {
            get
            {
                return (ConfigurationEnabled) ? Color.Black : Color.DimGray;
            }
        }
        
        public Color ConfigurationTagTextColor
        {
            get
            {
                return (ConfigurationEnabled) ? Color.FromHex("#0d6efd") : Color.DimGray;
            }
        }
    }

    public class InitialConfigurations
    {
        /// <summary>
        /// A public field rather than a property, and null until something assigns it.
        /// </summary>
        public List<InitialConfiguration> Configurations;
    }
}
