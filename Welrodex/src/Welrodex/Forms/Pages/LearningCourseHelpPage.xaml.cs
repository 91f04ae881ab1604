/*
 * Learning course help page whose back button is always hidden; when shown modally it adds a Close
 * toolbar item that pops the modal stack.
 */
using System;
using WELRODEX.Dynamic;
using WELRODEX.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
    public partial class LearningCourseHelpPage : BackgroundImagePage
    {
        /// <summary>
        /// Pass false when the page is pushed onto a navigation stack, so no Close item is added.
        /// </summary>
        private Boolean presentedModally = true;

        public LearningCourseHelpPage(Boolean presentedModally = true)
        {
            this.presentedModally = presentedModally;
            InitializeComponent();
            // Runs after presentedModally is assigned, because SetUpNavBar reads it.
            SetUpNavBar();
        }

        protected override void SetUpNavBar()
        {
            base.SetUpNavBar();
            // The item is always built but only added when modal.
            var modalCloseButton = new ToolbarItem
            {
                Text = "Close",
                IconImageSource =
                    WelrodexShared.RelativePathToFullPath(DynamicStyles.ModalCloseIconImage, true),
                Order = ToolbarItemOrder.Primary,
                Command = new Command(async () => await Navigation.PopModalAsync())
            };
            if (presentedModally)
            {
                ToolbarItems.Add(modalCloseButton);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Hidden on every appearance, after the base setup runs.
            NavigationPage.SetHasBackButton(this, false);
        }
    }
}
