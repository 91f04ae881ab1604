/*
 * Shows one command coin log for editing. The constructor binds the passed coin, fills the type
 * picker from CommandCoinLib.CoinTypes, selects the coin's own type and then clears isDirty. Any
 * picker, date or text change sets isDirty, which Close checks so it can ask before discarding
 * edits. Save builds a fresh CommandCoin from the control values with the original CoinId and
 * passes it to UpdateCoinAsync, and Delete removes CurrentCommandCoin and pops back to the list.
 */
using WELRODEX.Dynamic;
using WELRODEX.Forms.Pages;
using WELRODEX.Utilities;
using System;
using System.Threading.Tasks;
using QUAVIDOR.Data.Lib;
using QUAVIDOR.Data.Models;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace QUAVIDOR.Forms.Pages
{
    public partial class CommandCoinDetailsPage : BackgroundImagePage
    {
        /// <summary>
        /// The coin the page was opened with; only its CoinId is reused when saving, and it is the
        /// object handed to DeleteCoinAsync.
        /// </summary>
        private CommandCoin CurrentCommandCoin;
        /// <summary>
        /// Cleared at the end of construction and after a save that reports more than zero updated
        /// rows; set by every change handler.
        /// </summary>
        private bool isDirty;
        public CommandCoinDetailsPage(CommandCoin commandCoin)
        {
            InitializeComponent();

            BindingContext = commandCoin;
            CurrentCommandCoin = commandCoin;

            // The built-in back button is hidden, and the Close toolbar item below, which runs the
            // unsaved-changes check, takes its place.
            NavigationPage.SetHasBackButton(this, false);

            var cloose = new ToolbarItem
            {
                Text = "Close",
                IconImageSource = WelrodexShared.RelativePathToFullPath(DynamicStyles.CommandCoinExitMenuItemIconImage, true),
                Order = ToolbarItemOrder.Primary,
                Command = new Command(async () => await OnCloseClicked())
            };

            ToolbarItems.Add(cloose);

            // Pan shifts the window instead of resizing it when the soft keyboard opens on
            // Android; the setting is made on Application.Current, so it affects the whole
            // application, not just this page.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);

            // Populate all the coin types
            foreach(string type in CommandCoinLib.CoinTypes)
            {
                CoinTypePicker.Items.Add(type);
            }

            // IndexOf returns -1 when the stored type is not in CoinTypes, which leaves the picker
            // with no selection.
            CoinTypePicker.SelectedIndex = CommandCoinLib.CoinTypes.IndexOf(commandCoin.CoinType);

            // Reset after all initial values are set, so a freshly opened page counts as
            // unchanged.
            isDirty = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async Task OnCloseClicked()
        {
            if(isDirty)
            {
                var accept = await DisplayAlert("Unsaved Changes", "Changes you have made will be lost", "Close", "Cancel");
                if (accept)
                {
                    await Navigation.PopAsync();
                }
            }
            else
            {
                await Navigation.PopAsync();
            }
        }

        private async void OnSaveButtonClicked(object sender, EventArgs e)
        {
            // The type text is read from Items at SelectedIndex; a result of zero or less shows no
            // confirmation and leaves isDirty set.
            if ((await UpdateCommandCoin(CoinDatePicker.Date, OccasionEntry.Text, RecipientEntry.Text, JustificationEntry.Text, CoinTypePicker.Items[CoinTypePicker.SelectedIndex])) > 0)
            {
                await DisplayAlert("Confirmation", "Command coin log has been successfully updated", "Ok");

                isDirty = false;
            }
        }

        private async void OnDeleteButtonClicked(object sender, EventArgs e)
        {
            var accept = await DisplayAlert("Delete", "Are you sure you want to delete this coin log?", "Yes", "No");
            if (accept)
            {
                await CommandCoinLib.DeleteCoinAsync(CurrentCommandCoin);

                await Navigation.PopAsync();
            }
        }

        private async Task<int> UpdateCommandCoin(DateTime date, string occasion, string recipient, string justification, string type)
        {
            // Builds a new object instead of changing CurrentCommandCoin, so the bound coin keeps
            // its old values; the date is stored as text with a two-digit month and day and a
            // four-digit year.
            var coin = new CommandCoin { CoinId = CurrentCommandCoin.CoinId, CoinDate = date.Date.ToString("MM/dd/yyyy"), CoinOccasion = occasion, CoinRecipient = recipient, CoinJustification = justification, CoinType = type };

            return await CommandCoinLib.UpdateCoinAsync(coin);
        }

        /// <summary>
        /// These three handlers only ever turn isDirty on; construction and a successful save are
        /// the only places that turn it off.
        /// </summary>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isDirty)
            {
                isDirty = true;
            }
        }

        private void OnDateSelected(object sender, DateChangedEventArgs e)
        {
            if (!isDirty)
            {
                isDirty = true;
            }
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!isDirty)
            {
                isDirty = true;
            }
        }
    }
}
