/*
 * Navigation page that applies the app's bar colours. Before DynamicStyles has initialized it uses
 * the hex colours from ApplicationSettings. Afterwards it binds to the MainNavBarStyle resource,
 * so later style updates apply. Both paths use the Material visual. WelrodexFormNavigationPage
 * adds no behaviour of its own.
 */
using WELRODEX.Dynamic;
using WELRODEX.Settings;
using System;
using Xamarin.Forms;

namespace WELRODEX.Forms.Pages
{
    public class WelrodexNavigationPage : NavigationPage
    {
        public Boolean HasCloseButton { get; set; }
        public Action OnMenuItemClicked { get; set; }

        public WelrodexNavigationPage(Page page) : base(page)
        {
            if(!DynamicStyles.HasInitialized)
            {
                BarBackgroundColor = Color.FromHex(ApplicationSettings.NavigationBarColor);
                BarTextColor = Color.FromHex(ApplicationSettings.NavigationBarTintColor);
            }
            else
            {
                this.SetDynamicResource(StyleProperty, "MainNavBarStyle");
            }
            
            Visual = VisualMarker.Material;
        }
    }

    public class WelrodexFormNavigationPage : WelrodexNavigationPage
    {
        public WelrodexFormNavigationPage(Page page) : base(page)
        {
        }
    }
}
