// A switch that shows or hides one map location type on the map and its list.
using System;
using System.Threading.Tasks;
using WELRODEX.Data.Models;
using Xamarin.Forms;

namespace WELRODEX.Forms.Components
{
    public class MapLocationTypeSwitchCell : SwitchCell
    {
        public Func<MapLocationType, ToggledEventArgs, Task> OnSwitch { get; set; }

        public MapLocationTypeSwitchCell(MapLocationType locationType)
        {
            Text = locationType.MapLocationTypeName;
            On = locationType.IsSelected;
            OnChanged += async (sender, args) =>
            {
                locationType.IsSelected = args.Value;
                if (OnSwitch != null)
                {
                    await OnSwitch(locationType, args);
                }
            };
        }
    }
}
