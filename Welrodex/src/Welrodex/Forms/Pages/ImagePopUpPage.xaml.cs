/*
 * Popup for a single image source that keeps its most recently constructed instance in a static
 * slot, so other code can close it without holding a reference.
 */
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace WELRODEX.Forms.Pages
{
    public partial class ImagePopUpPage : GenericInterfacePopUpPage
    {
        private static ImagePopUpPage Instance { get; set; }

        public ImagePopUpPage(string src) : base(src)
        {
            Instance = this;
        }

        /// <summary>
        /// Returning true means a close was scheduled, not that it has finished. The pop and the
        /// clearing of Instance both run later on the main thread.
        /// </summary>
        public static bool DismissInstance()
        {
            if(Instance == null)
            {
                return false;
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => {
                    if (Instance == null) return;
                    Instance.Navigation.PopPopupAsync(false);
					Instance = null;
                });
                return true;
            }
        }
    }
}
