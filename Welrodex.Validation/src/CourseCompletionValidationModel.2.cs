/*
 * Validates a form with an ID entered twice and a name, holding each failing message in an
 * observable error property for the view. Validate blanks the messages, runs attribute validation
 * over the three properties, and copies each result to the error property named in its member
 * list. Reset empties the inputs and the messages.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Welrodex.Validation;

public sealed partial class CourseCompletionValidationModel : ObservableValidator
{
    [DataType(DataType.Text)]
    [MaxLength(10, ErrorMessage = "Must be {1} characters")]
    [MinLength(10, ErrorMessage = "Must be {1} characters")]
    [Required(ErrorMessage = "required")]
    public string? DodId { get; set; }

    [ObservableProperty]
    string? _dodIdError;

    /// <summary>
    /// Compare fails whenever the text differs from DodId, so a confirmation that is ten characters
    /// long but different reports only the mismatch message.
    /// </summary>
    [Compare(nameof(DodId), ErrorMessage = "DoD ID fields do not match")]
    [DataType(DataType.Text)]
    [MaxLength(10, ErrorMessage = "Must be {1} characters")]
    [MinLength(10, ErrorMessage = "Must be {1} characters")]
    [Required(ErrorMessage = "required")]
    public string? DodIdConfirmation { get; set; }

    [ObservableProperty]
    string? _dodIdConfirmationError;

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
                if (validationResult.MemberNames.Contains(nameof(DodId)))
                {
                    DodIdError = validationResult.ErrorMessage ?? string.Empty;
                }

                if (validationResult.MemberNames.Contains(nameof(DodIdConfirmation)))
                {
                    DodIdConfirmationError = validationResult.ErrorMessage ?? string.Empty;
                }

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
        DodId = string.Empty;
        DodIdConfirmation = string.Empty;
        Name = string.Empty;
        ClearErrors();
    }

    private void ClearErrors()
    {
        DodIdError = string.Empty;
        DodIdConfirmationError = string.Empty;
        NameError = string.Empty;
    }
}
