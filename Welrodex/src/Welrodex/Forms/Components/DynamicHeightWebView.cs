/*
 * A web view whose height-resize work is coordinated through two events, which RecalculateHeight
 * and CancelResize raise with this view as sender and null event args. Reload raises the cancel
 * event first, then drops HeightRequest to 10 and gives up control twice before running the base
 * reload.
 */
using System;
using XLabs.Ioc;
using XLabs.Platform.Services;
using XLabs.Platform.Services.Geolocation;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using WELRODEX.Data.Models;
using System.Threading.Tasks;

namespace WELRODEX.Forms.Components
{
    public class DynamicHeightWebView : InterfaceWebView
    {
        /// <summary>
        /// Size recalculation handler.
        /// </summary>
        public event EventHandler OnSizeRecalculation;

        /// <summary>
        /// Resizing cancel handler.
        /// </summary>
        public event EventHandler OnResizingCancel;

        /// <summary>
        /// Recalculates the height.
        /// </summary>
        public void RecalculateHeight()
        {
            // The null check skips raising when nothing is subscribed, since invoking a null event
            // field would throw a NullReferenceException.
            if (OnSizeRecalculation != null)
                OnSizeRecalculation(this, null);
        }

        /// <summary>
        /// Cancels the resize.
        /// </summary>
        public void CancelResize()
        {
            if (OnResizingCancel != null)
                OnResizingCancel(this, null);
        }

        public override async Task Reload()
        {
            // Raising the cancel event before the height change lets subscribers stop resize work
            // that is still pending for the old content.
            CancelResize();
            this.HeightRequest = 10;
            // Task.Yield and the 5 ms delay let other queued work run between the height change
            // and the base reload.
            await Task.Yield();
            await Task.Delay(5);
            await base.Reload();
        }
    }
}
