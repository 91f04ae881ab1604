/*
 * While the page is on screen, the Android window is switched to resize when the soft keyboard
 * opens, so inputs stay visible. The mode the app had before is restored when the page goes away.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace WELRODEX.Forms.Pages
{
    public partial class SoftInputInterfacePage : GenericInterfacePage
    {
        /// <summary>
        /// Unspecified stands for "nothing captured", so OnDisappearing skips restoring when the
        /// saved mode was Unspecified.
        /// </summary>
        private WindowSoftInputModeAdjust _originalSoftInputMode = WindowSoftInputModeAdjust.Unspecified;

        public SoftInputInterfacePage(string src) : base(src)
        {
            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The current mode is read before it is changed, so OnDisappearing can put it back.
            _originalSoftInputMode = Xamarin.Forms.Application.Current.On<Android>().GetWindowSoftInputModeAdjust();
            Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }

        protected override void OnDisappearing()
        {
            // Android OS implementation erases the soft input mode on App entered background / app sleep, so
            // the original mode is restored here
            if(this._originalSoftInputMode != WindowSoftInputModeAdjust.Unspecified)
            {
                Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(this._originalSoftInputMode);
            }

            base.OnDisappearing();
        }
    }
}
