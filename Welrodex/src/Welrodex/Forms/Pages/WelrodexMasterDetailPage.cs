using WELRODEX.Forms.Components;
using WELRODEX.Forms.Pages;
using Xamarin.Forms;
using System;

namespace WELRODEX.Forms.Pages
{
    /// <summary>
    /// A masterDetailPage that supports the MenuItemClicked reference (to avoid XamlC navigation errors.)
    /// </summary>
    public class WelrodexMasterDetailPage : MasterDetailPage, INavigationMemoryPage
    {
        /// <summary>
        /// Reference to allow other pages/classes to tell the masterdetail page to toggle as though a menu item had been clicked.
        /// </summary>
        public static Action GlobalMenuItemClicked { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            //Set the global menuitem clicked action relative to us
            GlobalMenuItemClicked = () => { IsPresented = !IsPresented; };
        }

        public INavigationMemoryPage Last { get; set; }
        public Color StatusBarBackgroundColor { get; set; }
        public StatusBarTextColorStyle StatusBarTextColor { get;  set; }

        public enum StatusBarTextColorStyle
        {
            Default,
            Light
        }

    }
}
