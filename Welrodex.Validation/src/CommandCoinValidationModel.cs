/*
 * Holds a coin form's fields as observable properties checked by data annotations, each paired
 * with an observable error string for its input control. ObservableValidator reports the
 * annotation errors, and the error strings carry messages set from outside this class. HasErrors
 * combines both so that either source blocks the form.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.ComponentModel.DataAnnotations;

namespace Welrodex.Validation;

public partial class CommandCoinValidationModel : ObservableValidator
{
    #region Validation

    public const Int32 MaximumOccasionLength = 150;
    public const Int32 MaximumRecipientLength = 100;
    public const Int32 MaximumJustificationLength = 500;

    /// <summary>
    /// Uses new to hide the base property. It is true when annotation errors exist or any of the
    /// five control strings is non-empty; an empty string means that control has no error.
    /// </summary>
    public new Boolean HasErrors => base.HasErrors ||
                                CoinTypePickerError.Length > 0 ||
                                DatePickerError.Length > 0 ||
                                OccasionEntryError.Length > 0 ||
                                RecipientEntryError.Length > 0 ||
                                JustificationEntryError.Length > 0;

    [ObservableProperty]
    System.String coinTypePickerError;

    [ObservableProperty]
    System.String datePickerError;

    [ObservableProperty]
    System.String occasionEntryError;

    [ObservableProperty]
    System.String recipientEntryError;

    [ObservableProperty]
    System.String justificationEntryError;

    [ObservableProperty]
    [Required]
    System.Int32 coinType;

    /// <summary>
    /// The date is nullable so that an unselected date stays null and fails Required.
    /// </summary>
    [ObservableProperty]
    [Required]
    System.DateTime? date;

    [ObservableProperty]
    [Required]
    [MaxLength(MaximumOccasionLength)]
    System.String occasion;

    [ObservableProperty]
    [Required]
    [MaxLength(MaximumRecipientLength)]
    System.String recipient;

    [ObservableProperty]
    [Required]
    [MaxLength(MaximumJustificationLength)]
    System.String justification;

    #endregion
}
