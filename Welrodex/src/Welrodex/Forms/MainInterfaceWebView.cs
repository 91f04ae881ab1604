/*
 * Back button for the main interface web view: while two or more interfaces are open it pops one
 * page, otherwise it passes the press to the platform through INativeOperations.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using XLabs.Ioc;

using WELRODEX.WebViews;
using WELRODEX.Abstractions;
using WELRODEX.Data;
using WELRODEX.Data.Lib;
namespace WELRODEX.Forms.Components
{
    public class MainInterfaceWebView: InterfaceWebView
    {
        public override async Task DoNativeBackButton()
        {
            // When we are on a interface child & backing out from a web link, then we just want to go back to the child.
            // the child will reload it's self when it comes back on front.
            if (HtmlResourcesHelper.activeNumberOfInterfaces >= 2)
            {
                // Clearing DB_NAME (or, under UseMCM, the database override the interface set, as
                // PopCurrentInterface does) and decrementing before the pop keeps the count in step
                // with the open interfaces; from 2 it drops to 1, so the next press goes to the
                // platform.
                DataAccess.DB_NAME = null;
                DataAccess.PopLasOverridingDbFilePath();
                ApplicationSettingLib.ResetCache();
                HtmlResourcesHelper.activeNumberOfInterfaces--;
                await this.Navigation.PopAsync();
            }
            else
            {
                // We want to close out the app if we aren't dealing with a child interface & weblink.
				var native = Resolver.Resolve<INativeOperations>();
                native.DoNativeBackButton();
            }
        }
    }
}
