/*
 * Holds a feedback form's name, email, subject, category and description as observable properties
 * checked by data annotations, each paired with an observable error string for its input control.
 * HasErrors is true as soon as any of those five strings is non-empty; it does not consult the
 * base validator's errors.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.ComponentModel.DataAnnotations;

namespace Welrodex.Validation;

public partial class FeedbackValidationModel : ObservableValidator
{
    #region Validation

    public const Int32 MaximumNameLength = 100;
    public const Int32 MaximumEmailLength = 255;
    public const Int32 MaximumSubjectLength = 255;
    public const Int32 MaximumDescriptionLength = 1000;

    public Boolean HasErrors => NameEntryError.Length > 0 ||
                                EmailEntryError.Length > 0 ||
                                SubjectEntryError.Length > 0 ||
                                CategoryPickerError.Length > 0 ||
                                DescriptionEntryError.Length > 0;

    [ObservableProperty]
    System.String nameEntryError;

    [ObservableProperty]
    System.String emailEntryError;

    [ObservableProperty]
    System.String subjectEntryError;

    [ObservableProperty]
    System.String categoryPickerError;

    [ObservableProperty]
    System.String descriptionEntryError;

    [ObservableProperty]
    [Required]
    [MaxLength(MaximumNameLength)]
    System.String name;

    /// <summary>
    /// The email must pass Required, the length limit and EmailAddress format validation together.
    /// </summary>
    [ObservableProperty]
    [Required]
    [MaxLength(MaximumEmailLength)]
    [EmailAddress]
    System.String email;

    [ObservableProperty]
    [Required]
    [MaxLength(MaximumSubjectLength)]
    System.String subject;

    /// <summary>
    /// The category is nullable so that no selection stays null and fails Required; any selected
    /// integer, including 0, passes.
    /// </summary>
    [ObservableProperty]
    [Required]
    System.Int32? category;

    [ObservableProperty]
    [Required]
    [MaxLength(MaximumDescriptionLength)]
    System.String description;

    #endregion
}
