/*
 * Shows a map location's description as a generic interface page by handing the base page the
 * location's MapLocationDescriptionSource. The parameterless constructor passes a null location,
 * and a null location gives the base a null source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using XLabs.Ioc;

using GeoTimeZone;

using WELRODEX.Data.Models;
using WELRODEX.Settings;
using WELRODEX.Utilities;

using XLabs;
using XLabs.Platform.Device;

namespace WELRODEX.Forms.Pages
{
    [XamlFilePath("Pages/Map/MapLocationSimpleDetailsPage.xaml")]
    public partial class MapLocationSimpleDetailsPage : GenericInterfacePage
    {
        public MapLocationSimpleDetailsPage()
            : this(null)
        {

        }

        public MapLocationSimpleDetailsPage(MapLocation mapLocation)
            : base(mapLocation?.MapLocationDescriptionSource)
        {

        }
    }
}
