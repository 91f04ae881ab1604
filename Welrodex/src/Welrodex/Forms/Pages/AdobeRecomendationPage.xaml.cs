/*
 * Suggests installing a PDF reader from the Play Store and, on Continue, sends the user to the
 * next onboarding screen. The back button is hidden, so Continue is the only way forward from the
 * toolbar.
 */
using WELRODEX.Utilities;
using System;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;

namespace WELRODEX.Forms.Pages
{
    public partial class AdobeRecomendationPage : BaseView
    {
        //strings
        String playStoreUri = "https://play.google.com/store/apps/details?id=com.adobe.reader&hl=en";

        public AdobeRecomendationPage()
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);

            ToolbarItems.Add(new ToolbarItem("Continue", null, async () =>
            {
                Page newPage;

                // The order matters: tutorials win over role selection, which wins over the main
                // interface. Role selection is shown only when role filtering and the selection
                // page are both enabled and no role has been chosen, meaning the id is null, empty
                // or parses to Guid.Empty.
                if (Settings.ApplicationSettings.EnableTutorials)
                {
                    newPage = new TutorialPage { loadsMainViewOnExit = true };
                }
                else if (Settings.ApplicationSettings.FilterContentByRoles && Settings.ApplicationSettings.UseRoleSelectionPage &&
                            (String.IsNullOrEmpty(Settings.UserSettings.CurrentlySelectedRoleId) || Guid.Parse(Settings.UserSettings.CurrentlySelectedRoleId).Equals(Guid.Empty)))
                {
                    newPage = new RoleSelectionPage();
                }
                else if (Settings.ApplicationSettings.UseXamarinFormsInterface)
                {
                    // The Forms interface is loaded through App.LoadCompletePage instead of being
                    // pushed, which is why this branch returns early.
                    App.LoadCompletePage(await App.GetMainInterfacePage());
                    return;
                }
                else
                {
                    newPage = new MainInterfacePage();
                }
                
                await Navigation.PushAsync(newPage);
            }, ToolbarItemOrder.Default, 1));

            var tapRecognizer = new TapGestureRecognizer();
            tapRecognizer.Tapped += PLayStoreButtonClicked;
            PlayStoreButton.GestureRecognizers.Add(tapRecognizer);
        }
             
        async void PLayStoreButtonClicked(object sender, EventArgs e)
        {
            // Without a connection the store cannot load, so the user gets an alert and the link
            // is not opened.
            if (!WelrodexShared.ValidInternetConectionExists())
            {
                await DisplayAlert("Not Available", "Download not available offline. Please connect to the Internet and try again.", "OK");
                return;
            }

            Device.OpenUri(new Uri(playStoreUri));
        }
    }
}
