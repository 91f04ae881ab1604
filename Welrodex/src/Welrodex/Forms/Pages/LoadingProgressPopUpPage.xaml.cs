/*
 * Shows a modal progress ring and a status message for a long operation and lets the user cancel
 * it. The page binds to itself, so the two bindable properties drive the XAML view directly. A
 * caller updates CurrentActivityProgress and StatusMessage while it works, and watches
 * CancellationTokenSource's token to stop early. Handle_Clicked cancels that token only while
 * progress is below .99. DismissAsync sets progress to 1 first, which turns off the cancel button,
 * and then pops the popup.
 */
using WELRODEX.Dynamic;
using WELRODEX.Forms.Components;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;

namespace WELRODEX.Forms.Pages
{
    public partial class LoadingProgressPopUpPage : PopupPage
    {
        /// <summary>
        /// Progress is kept on a 0 to 1 scale; the setter and the click handler treat .99 or more
        /// as finished.
        /// </summary>
        public BindableProperty CurrentActivityProgressProperty = BindableProperty.Create("CurrentActivityProgress", typeof(double), typeof(LoadingProgressPopUpPage), default(double), BindingMode.TwoWay);
        public BindableProperty StatusMessageProperty = BindableProperty.Create("StatusMessage", typeof(string), typeof(LoadingProgressPopUpPage), "default message", BindingMode.TwoWay);

        public LoadingProgressPopUpPage()
        {
            this.InitializeComponent();

            this.BindingContext = this;

            // These set the ring view's own Progress and size; they are separate from
            // CurrentActivityProgress, which starts at 0.
            this.progressBarButton.Progress = 50;
            this.progressBarButton.RingSize = 50;
            this.CurrentActivityProgress = 0;

            this.progressBarButton.IsCancelEnabled = false;
            this.progressBarButton.IsVisible = true;

            this.StatusMessage = "Initializing...";

            // A fresh source is made for each popup, so a token cancelled earlier never carries
            // over to a new popup.
            this.CancellationTokenSource = new CancellationTokenSource();

            this.progressBarButton.ProgressRelativeLayoutPadding = new Thickness(20, 20, 20, 20);

        }

        public double CurrentActivityProgress
        {
            get { return (double)GetValue(CurrentActivityProgressProperty); }
            set
            {
                try
                {
                    SetValue(CurrentActivityProgressProperty, value);
                    // The button can only go from enabled to disabled here. At 0.5 it stays
                    // enabled; at 1 it becomes disabled; a later 0.3 leaves it disabled.
                    this.CancelButton.IsEnabled = this.CancelButton.IsEnabled && value <= .99;
                }
                catch (NullReferenceException e)
                {
                    // If the set throws NullReferenceException, the ring is forced to full and
                    // listeners are still told the property changed.
                    this.progressBarButton.Progress = 100;
                    OnPropertyChanged(CurrentActivityProgressProperty.PropertyName);
                }
            }
        }
        public string StatusMessage
        {
            get { return (string)GetValue(StatusMessageProperty); }
            set
            {
                // XLabs force update hack.
                SetValue(StatusMessageProperty, "");
                SetValue(StatusMessageProperty, value);
            }
        }

        public LabeledProgressView ProgressBarButton
        {
            get
            {
                return this.progressBarButton;
            }
            set
            {
                this.progressBarButton = value;
            }
        }

        public CancellationTokenSource CancellationTokenSource { get; internal set; }

        public async Task DismissAsync(bool animate = true)
        {
            try
            {
                // Setting 1 first disables the cancel button, so a tap during the pop animation
                // can't cancel.
                this.CurrentActivityProgress = 1;
                await this.Navigation.PopPopupAsync(animate);
            }
            catch (Exception ex) // we can swallow this exception for service stopping raise on update
            {
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            // Once the work is at least 99% done, the tap is ignored and the token is left alone.
            if (this.CurrentActivityProgress >= .99)
                return;
            this.StatusMessage = "Cancelling";
            this.CancellationTokenSource.Cancel();
        }
    }
}
