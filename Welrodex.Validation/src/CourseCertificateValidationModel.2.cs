/*
 * Validates a single name field, which is required and at most 50 characters long, and exposes the
 * failing message through an observable NameError property. Validate clears the message, runs
 * validation, and copies any Name error across.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Welrodex.Validation;

public sealed partial class CourseCertificateValidationModel : ObservableValidator
{
    [DataType(DataType.Text)]
    [MaxLength(50, ErrorMessage = "Must be {1} characters or less")]
    [Required(ErrorMessage = "required")]
    public string? Name { get; set; }

    [ObservableProperty]
    string? _nameError;

    public bool Validate()
    {
        ClearErrors();

        ValidateAllProperties();

        if (HasErrors)
        {
            foreach (var validationResult in GetErrors())
            {
                if (validationResult.MemberNames.Contains(nameof(Name)))
                {
                    NameError = validationResult.ErrorMessage ?? string.Empty;
                }
            }

            return false;
        }

        return true;
    }

    public void Reset()
    {
        Name = string.Empty;
        ClearErrors();
    }

    private void ClearErrors()
    {
        NameError = string.Empty;
    }
}
