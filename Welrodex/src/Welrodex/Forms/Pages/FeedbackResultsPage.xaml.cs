/*
 * Shows the result of a feedback submission, choosing a success or error image and message from
 * styles and settings. On failure it also shows a retry button, plus a label and button for the
 * online feedback URL when that setting is non-empty. The image is exposed through a bindable
 * property, and the page is its own binding context. A Close toolbar item is added only when the
 * page was presented modally.
 */
using System;
using System.Net.Http;
using WELRODEX.Dynamic;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WELRODEX.Abstractions;
using WELRODEX.Settings;
using WELRODEX.Utilities;
using static WELRODEX.Utilities.WelrodexShared;
using WELRODEX.Forms.Components;
using System.IO;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace WELRODEX.Forms.Pages
{
    public partial class FeedbackResultsPage : BackgroundImagePage
    {
        private bool presentedModally = true;

        /// <summary>
        /// Defaults to a successful result shown modally.
        /// </summary>
        public FeedbackResultsPage() : this(true, true)
        {
        }

        public FeedbackResultsPage(bool success, bool presentedModally = true)
        {
            InitializeComponent();
            // Must be assigned before SetUpNavBar runs below, because that method reads it to
            // decide whether to add Close.
            this.presentedModally = presentedModally;

            // Lets the XAML bind directly to ResultsImageSource on this page.
            BindingContext = this;

            ResultsImageSource = new FileImageSource()
            {
                File =  WelrodexShared.RelativePathToFullPath(success ? DynamicStyles.FeedbackSuccessImage : DynamicStyles.FeedbackErrorImage, false)
            };

            TryAgainButton.IsVisible = !success;
            AdditionalResultsLabel.IsVisible = !success && !string.IsNullOrEmpty(ApplicationSettings.OnlineFeedbackPortalUrl);
            AdditionalResultsButton.IsVisible = !success && !string.IsNullOrEmpty(ApplicationSettings.OnlineFeedbackPortalUrl);

            var resultText = success ? ApplicationSettings.FeedbackSuccessMessage : ApplicationSettings.FeedbackFailureMessage;
            ResultsLabel.Text = resultText.Replace("\n", "<br />");

            SetUpNavBar();
        }

        public readonly BindableProperty ResultsImageSourceProperty =
            BindableProperty.Create("ResultsImageSource", typeof(FileImageSource), typeof(FeedbackResultsPage));

        public FileImageSource ResultsImageSource
        {
            get { return (FileImageSource)GetValue(ResultsImageSourceProperty); }
            set { SetValue(ResultsImageSourceProperty, value); }
        }

        protected override void SetUpNavBar()
        {
            base.SetUpNavBar();

            ToolbarItem closeButton = new ToolbarItem
            {
                Text = "Close",
                IconImageSource = "Images/close",
                Order = ToolbarItemOrder.Primary,
                Command = new Command(async () => 
                {
                    // The keyboard is hidden before the modal page is dismissed.
                    DependencyService.Get<INativeOperations>().HideKeyboard();

                    await this.Navigation.PopModalAsync();
                })
            };

            if (presentedModally)
            {
                this.ToolbarItems.Add(closeButton);
            }
        }

        private async void OnTryAgainButtonClicked(object sender, EventArgs e)
        {
            // Retry pops this page from the navigation stack rather than closing a modal.
            await this.Navigation.PopAsync();
        }

        private void OnAdditionalResultsButtonClicked(object sender, EventArgs e)
        {
            // A malformed URL makes the Uri constructor throw. The catch swallows it, so the tap
            // just does nothing.
            try
            {
                Device.OpenUri(new Uri(ApplicationSettings.OnlineFeedbackPortalUrl));
            }
            catch (Exception)
            {}
        }
    }
}
