/*
 * Backs a modal form that either creates a new command coin record or edits the one in
 * CommandCoin. The validation model checks the form, and its result is stored in ModelIsValid,
 * which enables or disables the submit command. Submitting cleans each field, builds a record and
 * passes it to the coin service. It then reports success and closes the modal, or reports an
 * error. Deleting asks the user to confirm first.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.Generic;
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.GlobalDatabase;
using Welrodex.Navigation;
using Welrodex.Validation;
using System.Collections.ObjectModel;
using static Welrodex.Utilities.UrlDecodeUtility;

namespace Welrodex.ViewModels.CommandCoin;

public sealed partial class CommandCoinDetailsPageViewModel : ViewModelBase
{
    private IAlertService _alertService;
    private ICommandCoinService _commandCoinService;
    private INavigationService _navigationService;

    public CommandCoinDetailsPageViewModel(
        IAlertService alertService,
        ICommandCoinService commandCoinService,
        INavigationService navigationService)
    {
        // Copies the fixed list of coin types into a bindable collection for the picker.
        _coinTypes = new ObservableCollection<string>(Models.GlobalDatabase.CommandCoin.CoinTypes);
        _alertService = alertService;
        _commandCoinService = commandCoinService;
        _navigationService = navigationService;
    }

    [ObservableProperty]
    private ObservableCollection<string>
        _coinTypes;

    /// <summary>
    /// A change here re-checks CheckModel, so the submit button follows the latest validation
    /// result.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SubmitCommandCoinValidationCommand))]
    private bool
        _modelIsValid;

    public required CommandCoinValidationModel
        ValidationModel { get; set; }

    public required Models.GlobalDatabase.CommandCoin
        CommandCoin { get; set; }

    /// <summary>
    /// A null CommandCoin means a new record, so the button reads Log; otherwise it reads Update.
    /// </summary>
    public string ActionButtonText => CommandCoin is not null ? "Update" : "Log";

    private bool CheckModel() => ModelIsValid;

    [RelayCommand]
    private void OnValidateCommandCoinForm()
    {
        ModelIsValid = ValidationModel.OnValidateCommandCoinForm();
    }

    [RelayCommand]
    private void Cancel()
    {
      // The close task is discarded, so Cancel returns without waiting for the modal to close.
      _ = _navigationService.CloseModal();
    }

    [RelayCommand(CanExecute = nameof(CheckModel))]
    private async Task SubmitCommandCoinValidation()
    {
        // Trailing whitespace is trimmed and then each value is decoded; if any result is null or
        // empty, the save stops.
        var coinType = Decode(ValidationModel.CoinType.TrimEnd());
        var date = Decode(ValidationModel.Date.TrimEnd());
        var occasion = Decode(ValidationModel.Occasion.TrimEnd());
        var recipient = Decode(ValidationModel.Recipient.TrimEnd());
        var justification = Decode(ValidationModel.Justification.TrimEnd());

        if (string.IsNullOrEmpty(coinType) ||
            string.IsNullOrEmpty(date) ||
            string.IsNullOrEmpty(occasion) ||
            string.IsNullOrEmpty(recipient) ||
            string.IsNullOrEmpty(justification))
        {
            // Marking the model invalid disables submit until the form is validated again.
            ModelIsValid = false;
            return;
        }

        await UpdateCommandCoin(
            coinType,
            DateTime.Parse(date),
            occasion,
            recipient,
            justification);
    }

    [RelayCommand]
    private async Task DeleteCommandCoin()
    {
        // Only an existing record can be deleted, and only after the user answers Yes.
        if (CommandCoin is not null &&
            await _alertService.DisplayConfirmationAlert(
                "Are you sure you want to delete this coin log?",
                "Confirmation",
                "Yes",
                "No"))
        {
            await _commandCoinService.DeleteAsync(CommandCoin);
            await _navigationService.CloseModal();
        }
    }

    private async Task UpdateCommandCoin(
        string coinType,
        DateTime date,
        string occasion,
        string recipient,
        string justification)
    {
        // Keeps the existing id when editing and gives a new record a fresh Guid; the date loses
        // its time of day and is stored as month/day/year text.
        var commandCoin = new Models.GlobalDatabase.CommandCoin
        {
            CoinId = CommandCoin?.CoinId ?? Guid.NewGuid(),
            CoinDate = date.Date.ToString("MM/dd/yyyy"),
            CoinOccasion = occasion,
            CoinRecipient = recipient,
            CoinJustification = justification,
            CoinType = coinType
        };

        if (await _commandCoinService.AddUpdateAsync(commandCoin))
        {
            // The wording depends on whether the form was opened for a new record or an existing
            // one.
            var message = CommandCoin is null
                ? "Command coin log has been successfully saved"
                : "Command coin log has been successfully updated";

            await _alertService.DisplayAlert("Success", message, "Close");
            await _navigationService.CloseModal();
        }
        else
        {
            await _alertService.DisplayAlert("Error", "Command coin could not be saved", "OK");
        }
    }
}
