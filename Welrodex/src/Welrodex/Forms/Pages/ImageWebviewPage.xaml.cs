/*
 * A web interface page that passes its source string to GenericInterfacePage and adds no behaviour
 * of its own.
 */
using WELRODEX.Utilities;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
    public partial class ImageWebviewPage : GenericInterfacePage
    {
        public ImageWebviewPage ( string src ) : base ( src ) { }
    }
}
