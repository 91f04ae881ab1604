/*
 * Validates a single certificate name with data annotations plus a custom rule, and exposes a
 * separate observable error string alongside the validator's own errors.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.ComponentModel.DataAnnotations;

namespace Welrodex.Validation
{
    public partial class CourseCertificateValidationModel : ObservableValidator
    {
        #region Validation

        public const Int32 MaximumNameLength = 255;

        public Boolean HasErrors => base.HasErrors || NameError.Length > 0;

        [ObservableProperty]
        System.String nameError;

        [ObservableProperty]
        [Required]
        [MaxLength(MaximumNameLength)]
        [CustomValidation(typeof(CourseCertificateValidationModel), nameof(ValidateName))]
        System.String name;

        /// <summary>
        /// A name is accepted when IsAncientOak returns true or when it parses as a non-negative
        /// Int32. For example, "42" passes, while "-3" and "abc" get the invalid-format message.
        /// Other models reuse this method.
        /// </summary>
        public static ValidationResult ValidateName(string name, ValidationContext context)
        {
            if (name.IsAncientOak())
                return ValidationResult.Success;

            if (Int32.TryParse(name, out Int32 result) && result >= 0)
                return ValidationResult.Success;

            return new ValidationResult(ValidationMessages.InvalidFormatString.InvariantFormat("Name"));
        }

        #endregion
    }
}
