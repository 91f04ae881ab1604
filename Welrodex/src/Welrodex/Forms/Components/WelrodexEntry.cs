/*
 * On iOS, when the native check for system version 11.0 fails, this Entry switches back to the
 * default visual.
 */
using Xamarin.Forms;
using WELRODEX.Abstractions;

namespace WELRODEX.Forms.Components
{
    public class WelrodexEntry : Entry
    {
        public WelrodexEntry()
        {
            if (Device.RuntimePlatform == "iOS" && !DependencyService.Get<INativeOperations>().CheckSystemVersion(majorVersion: 11, minorVersion: 0))
            {
                Visual = VisualMarker.Default;
            }
        }
    }
}
