// A map pin for one map location, with its own pin image.
using System;
using WELRODEX.Data.Models;
using Xamarin.Forms.Maps;

namespace WELRODEX.Forms.Components
{
    public class WelrodexMapPin : Pin
    {
        public Guid PinId { get; set; }

        public MapLocation MapLocation { get; set; }

        public string PinImage { get; set; }
    }
}
