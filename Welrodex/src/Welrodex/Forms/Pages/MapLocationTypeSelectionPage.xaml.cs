/*
 * Popup that lists one switch cell for each location group's type, so users can turn types on or
 * off. The caller's callback is attached to every cell, and MapPage passes one that reruns its
 * filter whenever a switch changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Data.Models;
using WELRODEX.Forms.Components;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace WELRODEX.Forms.Pages
{
    public partial class MapLocationTypeSelectionPage : PopupPage
    {
        protected List<MapLocationList> _locations;


        public MapLocationTypeSelectionPage(List<MapLocationList> locations, Func<MapLocationType, ToggledEventArgs, Task> OnLocationTypeToggle = null)
        {
            InitializeComponent();

            _locations = locations;

            //these are the list of stuff that is dynamic to the settings and could change
            if (_locations != null && _locations.Count > 0)
            {
                foreach(var item in _locations)
                {
                    MainTableSection.Add(new MapLocationTypeSwitchCell(item.LocationType) { OnSwitch = OnLocationTypeToggle});
                }
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the popup stays open. It closes
        /// through OnClose, or through a background tap when that is enabled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }

        protected async void OnClose(object sender, EventArgs e)
        {
            // Pops only when a popup is open, so a repeated close tap does nothing.
            if (PopupNavigation.Instance.PopupStack.Any())
            {
                await Navigation.PopPopupAsync();
            }
        }
    }
}
