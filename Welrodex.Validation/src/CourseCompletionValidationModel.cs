/*
 * Validates a course completion entry made of a name, a DoD ID and a repeated DoD ID that must
 * match it. The name and the ID both reuse the certificate model's name rule, and the confirmation
 * is compared with the current DodId of the same instance. HasErrors here checks only the three
 * observable error strings, not the validator's own annotation errors.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.ComponentModel.DataAnnotations;

namespace Welrodex.Validation;

public partial class CourseCompletionValidationModel : ObservableValidator
{
    #region Validation

    public const Int32 MaximumNameLength = 255;
    public const Int32 MaximumDodIdLength = 10;

    public Boolean HasErrors => NameError.Length > 0 ||
                                DodIdError.Length > 0 ||
                                DodIdConfirmationError.Length > 0;

    [ObservableProperty]
    System.String nameError;

    [ObservableProperty]
    System.String dodIdError;

    [ObservableProperty]
    System.String dodIdConfirmationError;

    [ObservableProperty]
    [Required]
    [MaxLength(MaximumDodIdLength)]
    [CustomValidation(typeof(CourseCertificateValidationModel), nameof(CourseCertificateValidationModel.ValidateName))]
    System.String dodId;

    [ObservableProperty]
    [Required]
    [CustomValidation(typeof(CourseCompletionValidationModel), nameof(ValidateDodIdConfirmation))]
    System.String dodIdConfirmation;

    /// <summary>
    /// Casts context.ObjectInstance to the owning model, so it works only when validation runs on a
    /// CourseCompletionValidationModel. The comparison is exact string equality, so "123" and "123
    /// " do not match.
    /// </summary>
    public static ValidationResult ValidateDodIdConfirmation(String dodIdConfirmation, ValidationContext context)
    {
        CourseCompletionValidationModel model = (CourseCompletionValidationModel)context.ObjectInstance;

        if (model.DodId == dodIdConfirmation)
            return ValidationResult.Success;

        return new ValidationResult(ValidationMessages.UnconfirmedString.InvariantFormat("DoD ID"));
    }

    [ObservableProperty]
    [Required]
    [MaxLength(MaximumNameLength)]
    [CustomValidation(typeof(CourseCertificateValidationModel), nameof(CourseCertificateValidationModel.ValidateName))]
    System.String name;

    #endregion
}
