/*
 * Validates a five-field form of text values, each held in a public observable property, and
 * copies each failing field's message into a matching error property that the view can show.
 * OnValidateCommandCoinForm blanks the message properties, runs the toolkit's attribute validation
 * over every property, and then routes each ValidationResult to its field by member name. Reset
 * restores the default values and blanks the messages. Required is the only content rule, so any
 * non-empty text passes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Welrodex.Validation;

public sealed partial class CommandCoinValidationModel : ObservableValidator
{
    [ObservableProperty]
    string _coinTypePickerError = string.Empty;

    [ObservableProperty]
    string _datePickerError = string.Empty;

    [ObservableProperty]
    string _occasionEntryError = string.Empty;

    [ObservableProperty]
    string _recipientEntryError = string.Empty;

    [ObservableProperty]
    string _justificationEntryError = string.Empty;

    [ObservableProperty]
    [Required(ErrorMessage = " (required)")]
    [DataType(DataType.Text)]
    string _coinType = string.Empty;

    [ObservableProperty]
    [Required(ErrorMessage = " (required)")]
    [DataType(DataType.DateTime)]
    string _date = DateTime.Today.ToString("MM/dd/yyyy");

    [ObservableProperty]
    [Required(ErrorMessage = " (required)")]
    [DataType(DataType.Text)]
    string _occasion = string.Empty;

    [ObservableProperty]
    [Required(ErrorMessage = " (required)")]
    [DataType(DataType.Text)]
    string _recipient = string.Empty;

    [ObservableProperty]
    [Required(ErrorMessage = " (required)")]
    [DataType(DataType.Text)]
    string _justification = string.Empty;

    public bool OnValidateCommandCoinForm()
    {
        // Blanking first keeps a message for a field fixed since the last call from staying on
        // screen, because the loop below writes only the fields that still fail.
        ClearWorkingErrors();

        ValidateAllProperties();

        if (HasErrors)
        {
            // When one field has several errors, the message enumerated last is the one kept.
            foreach (var validationResult in GetErrors())
            {
                if (validationResult.MemberNames.Contains(nameof(CoinType)))
                {
                    CoinTypePickerError = validationResult.ErrorMessage ?? string.Empty;
                }

                if (validationResult.MemberNames.Contains(nameof(Date)))
                {
                    DatePickerError = validationResult.ErrorMessage ?? string.Empty;
                }

                if (validationResult.MemberNames.Contains(nameof(Occasion)))
                {
                    OccasionEntryError = validationResult.ErrorMessage ?? string.Empty;
                }

                if (validationResult.MemberNames.Contains(nameof(Recipient)))
                {
                    RecipientEntryError = validationResult.ErrorMessage ?? string.Empty;
                }

                if (validationResult.MemberNames.Contains(nameof(Justification)))
                {
                    JustificationEntryError = validationResult.ErrorMessage ?? string.Empty;
                }
            }

            return false;
        }

        return true;
    }

    private void ClearWorkingErrors()
    {
        CoinTypePickerError = string.Empty;
        DatePickerError = string.Empty;
        OccasionEntryError = string.Empty;
        RecipientEntryError = string.Empty;
        JustificationEntryError = string.Empty;
    }

    public void Reset()
    {
        CoinType = string.Empty;
        Date = DateTime.Today.ToString("MM/dd/yyyy");
        Occasion = string.Empty;
        Recipient = string.Empty;
        Justification = string.Empty;
        // Clears only the message strings; the validator's own error state stays until the next
        // validation.
        ClearWorkingErrors();
    }
}
