/*
 * Holds the form's five text inputs and validates them through data-annotation attributes on the
 * generated properties. ValidateFeedback pre-fills each error text from a blank check, runs full
 * attribute validation, then copies each reported message into the matching error property,
 * returning true only when nothing fails. Reset blanks the inputs and reruns the blank check.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Welrodex.Validation;

public sealed partial class FeedbackValidationModel : ObservableValidator
{
    public bool ValidateFeedback()
    {
        // Blank fields get "required" up front and non-blank ones an empty text, so stale messages
        // from an earlier run are cleared.
        ClearErrors();

        ValidateAllProperties();

        if (!HasErrors)
        {
            return true;
        }

        var errors = GetErrors();

        // If one member reports several errors, the last one read wins.
        foreach (var error in errors)
        {
            if (error.MemberNames.Contains(nameof(Name)))
                NameEntryError = error.ErrorMessage ?? string.Empty;

            if (error.MemberNames.Contains(nameof(Email)))
                EmailEntryError = error.ErrorMessage ?? string.Empty;

            if (error.MemberNames.Contains(nameof(Subject)))
                SubjectEntryError = error.ErrorMessage ?? string.Empty;

            if (error.MemberNames.Contains(nameof(Category)))
                CategoryPickerError = error.ErrorMessage ?? string.Empty;

            if (error.MemberNames.Contains(nameof(Description)))
                DescriptionEntryError = error.ErrorMessage ?? string.Empty;
        }

        return false;
    }

    public void Reset()
    {
        Name = string.Empty;
        Email = string.Empty;
        Subject = string.Empty;
        Description = string.Empty;
        Category = string.Empty;

        // All inputs are now empty, so all five error texts become "required".
        ClearErrors();
    }

    private void ClearErrors()
    {
        // Whitespace-only input counts as missing, as Required also rejects it by default.
        NameEntryError = string.IsNullOrWhiteSpace(Name) ? "required" : string.Empty;
        EmailEntryError = string.IsNullOrWhiteSpace(Email) ? "required" : string.Empty;
        SubjectEntryError = string.IsNullOrWhiteSpace(Subject) ? "required" : string.Empty;
        CategoryPickerError = string.IsNullOrWhiteSpace(Category) ? "required" : string.Empty;
        DescriptionEntryError = string.IsNullOrWhiteSpace(Description) ? "required" : string.Empty;
    }

    [ObservableProperty] private string nameEntryError = string.Empty;
    [ObservableProperty] private string emailEntryError = string.Empty;
    [ObservableProperty] private string subjectEntryError = string.Empty;
    [ObservableProperty] private string categoryPickerError = string.Empty;
    [ObservableProperty] private string descriptionEntryError = string.Empty;

    [ObservableProperty]
    [Required(ErrorMessage = "required")]
    [DataType(DataType.Text)]
    private string name = string.Empty;

    [ObservableProperty]
    [Required(ErrorMessage = "required")]
    [DataType(DataType.EmailAddress)]
    [RegularExpression(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$", ErrorMessage = "invalid format")]
    private string email = string.Empty;

    [ObservableProperty]
    [Required(ErrorMessage = "required")]
    [DataType(DataType.Text)]
    private string subject = string.Empty;

    [ObservableProperty]
    [Required(ErrorMessage = "required")]
    [DataType(DataType.Text)]
    private string category = string.Empty;

    [ObservableProperty]
    [Required(ErrorMessage = "required")]
    [DataType(DataType.Text)]
    private string description = string.Empty;
}
