/*
 * Collects one command coin from the type picker, the date picker and three text entries, then
 * saves it through CommandCoinLib.AddCoinAsync if every field is filled. The page is either pushed
 * from the coin log or shown modally. The addingFromCoinLog flag, set at construction, tells every
 * exit path which stack to pop. The Close toolbar item and the cancel handler share one exit
 * routine. After a save, the button the user picks in the confirmation alert decides the next
 * page.
 */
using System;
using System.Threading.Tasks;
using QUAVIDOR.Data.Lib;
using QUAVIDOR.Data.Models;
using WELRODEX.Extensions;
using WELRODEX.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using WELRODEX.Dynamic;
using WELRODEX.Forms.Pages;

namespace QUAVIDOR.Forms.Pages
{
    public partial class CreateCommandCoinPage : BackgroundImagePage
    {
        /// <summary>
        /// Set once by the constructor. True means the page sits on the coin log's navigation stack
        /// rather than the modal stack.
        /// </summary>
        private bool addingFromCoinLog = false;
        public CreateCommandCoinPage(bool addingFromCoinLog)
        {
            InitializeComponent();
            this.addingFromCoinLog = addingFromCoinLog;
            // This is set on the application rather than the page, so panning instead of resizing
            // for the soft keyboard stays in force after this page closes.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Pan);

            // Picker rows follow CoinTypes order, so a selected index maps straight back to a type
            // string.
            foreach (string type in CommandCoinLib.CoinTypes)
            {
                CoinTypePicker.Items.Add(type);
            }

            // Without the back arrow, the Close item is the way out of the pushed page.
            if (addingFromCoinLog)
                NavigationPage.SetHasBackButton(this, false);

            ToolbarItem close = new ToolbarItem
            {
                Text = "Close",
                Icon = WelrodexShared.RelativePathToFullPath(DynamicStyles.CommandCoinExitMenuItemIconImage, true),
                Order = ToolbarItemOrder.Primary,
                Command = new Command(async () => { await _onCancelClicked(); })
            };
            this.ToolbarItems.Add(close);

            OccasionEntry.Completed += (sender, e) =>
            {
                RecipientEntry.Focus();
            };

            RecipientEntry.Completed += (sender, e) =>
            {
                JustificationEntry.Focus();
            };
        }

        public CreateCommandCoinPage(string coinType)
            : this(false)
        {
            // IndexOf gives -1 for a type not in CoinTypes. That leaves nothing selected, so
            // validation blocks saving until the user picks a type.
            CoinTypePicker.SelectedIndex = CommandCoinLib.CoinTypes.IndexOf(coinType);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing(); 
        }

        /**************                                                    *
         *  Code Behind Event Handlers                                    *
         **************                                                   */
        #region Event Handlers

        private async void OnCancelClicked(object sender, EventArgs e)
        {
            await _onCancelClicked();
        }

        /// <summary>
        /// Pops whichever stack the page was placed on, as recorded in addingFromCoinLog.
        /// </summary>
        private async Task _onCancelClicked()
        {
            if (addingFromCoinLog)
                await Navigation.PopAsync();
            else
                await Navigation.PopModalAsync();
        }

        private async void OnLogClicked(object sender, EventArgs e)
        {
            // An unselected type or any empty text field only flashes the error label, and nothing
            // is saved.
            if (CoinTypePicker.SelectedIndex == -1 || string.IsNullOrEmpty(OccasionEntry.Text) || string.IsNullOrEmpty(RecipientEntry.Text) ||
                 string.IsNullOrEmpty(JustificationEntry.Text))
            {
                await DisplayValidationFeedback();
            }
            else
            {
                Guid Result = await LogCommandCoin(CoinDatePicker.Date, OccasionEntry.Text, RecipientEntry.Text, JustificationEntry.Text, CoinTypePicker.Items[CoinTypePicker.SelectedIndex]);
                // Guid.Empty is the only value treated as failure. AddCoinAsync assigns a fresh
                // Guid when it inserts, so a saved coin passes this check.
                if (!Result.Equals(System.Guid.Empty))
                {
                    bool userResponse = await DisplayAlert(
                           "Confirmation",
                           "Command coin log has been successfully saved",
                           "View Coins",
                           "Close"
                       );
                    if (userResponse)
                    {
                        // Coming from the coin log, popping returns to that list. Otherwise the
                        // tabbed coin pages are pushed on top.
                        if (addingFromCoinLog)
                            await Navigation.PopAsync();
                        else
                            await Navigation.PushAsync(
                                new CommandCoinTabbedPage()
                            );
                    }
                    else
                        await _onCancelClicked();
                }

            }
        }

        #endregion

        /// <summary>
        /// Private method LogCommandCoin logs the new command coin in database.
        /// </summary>
        /// <returns> Guid assigned to the object</returns>
        /// <param name="date">Date of award in instance of command coin.</param>
        /// <param name="occasion">Occasion string of command coin.</param>
        /// <param name="recipient">Recipient string of command coin.</param>
        /// <param name="justification">Justification string of command coin.</param>
        /// <param name="type">Type string of command coin.</param>
        private async Task<Guid> LogCommandCoin(DateTime date, string occasion, string recipient, string justification, string type)
        {
            // CoinId starts as Guid.Empty so AddCoinAsync takes its insert branch and generates
            // the key. The time of day is dropped, and the date is stored as a month/day/year
            // string with two-digit month and day.
            CommandCoin coin = new CommandCoin
            {
                CoinId = Guid.Empty,
                CoinDate = date.Date.ToString("MM/dd/yyyy"),
                CoinOccasion = occasion,
                CoinRecipient = recipient,
                CoinJustification = justification,
                CoinType = type
            };

            return await CommandCoinLib.AddCoinAsync(coin);
        }

        private async Task DisplayValidationFeedback()
        {
            // Fades in over 500 ms, holds for one second, then fades out over 500 ms, about two
            // seconds in all. Each step awaits the previous one.
            await ValidationErrorLabel.FadeTo(1, 500, Easing.Linear);
            await Task.Delay(1000);
            await ValidationErrorLabel.FadeTo(0, 500, Easing.Linear);
        }
    }
}
