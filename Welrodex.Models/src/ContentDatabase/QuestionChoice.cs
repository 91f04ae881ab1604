/*
 * Holds one answer choice of a question as an observable object for UI binding, and serializes
 * only its [JsonProperty] members. Changes to Checked or SavedAnswer run SetStyles, which restyles
 * the choice according to its Type. The ReadOnly setter only raises change notices for four style
 * properties, so callers restyle afterwards. ShowCorrectAnswer recolors the choice for grading:
 * Radio choices match LetterValue against the semicolon-separated CorrectValue, and DropDown
 * choices compare CorrectAnswer with SavedAnswer. Reset and ResetStyles return a choice to an
 * editable or default look.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Welrodex.Constants;
using Welrodex.Exceptions;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;

namespace Welrodex.Models.ContentDatabase;

[JsonObject(MemberSerialization.OptIn)]
public partial class QuestionChoice : ObservableObject
{
    private bool _readOnly;
    private bool _checked;

    [JsonProperty] public Guid QuestionId { get; set; }

    [JsonProperty]
    public Guid QuestionType { get; set; }

    /// <summary>
    /// Compares the lowercase text form of QuestionType with fixed GUID strings. Any unmatched
    /// value gives Unknown, which SetStyles and ShowCorrectAnswer leave unstyled.
    /// </summary>
    [SQLite.Ignore]
    public QuestionTypes Type =>
        QuestionType.ToString() switch
        {
            "a68fa723-f25d-4ea6-9052-45e85a88457f" => QuestionTypes.Radio,
            "e5d29b26-b125-4d8a-8456-cc961ca4d8f6" => QuestionTypes.Checkbox,
            "16737377-c171-4eda-a2fe-8b2d97d16776" => QuestionTypes.DropDown,
            "d3aed802-ab1d-4ca5-b278-8884a399d5b4" => QuestionTypes.DragAndDrop,
            _ => QuestionTypes.Unknown
        };

    [JsonProperty]
    public bool GradeImmediately { get; set; }

    [JsonProperty]
    public bool HasAttemptsRemaining { get; set; }

    [JsonProperty]
    public bool IsFinalized { get; set; }

    [JsonProperty]
    public bool ReadOnly
    {
        get => _readOnly;
        set
        {
            // This only sends notices. The four color properties keep their values until SetStyles
            // or ShowCorrectAnswer assigns them, which is why Reset calls SetStyles itself after
            // changing ReadOnly.
            if (SetProperty(ref _readOnly, value))
            {
                OnPropertyChanged(nameof(CheckedImageColor));
                OnPropertyChanged(nameof(BorderBackgroundColor));
                OnPropertyChanged(nameof(BorderStroke));
                OnPropertyChanged(nameof(LabelTextColor));
            }
        }
    }

    [ObservableProperty] Color _checkedImageColor = QuestionnaireColors.Default;

    [JsonProperty]
    public bool Checked
    {
        get => _checked;
        set
        {
            // Restyles only when the value actually changes, so assigning the same value leaves
            // the current styles as they are.
            if (SetProperty(ref _checked, value))
            {
                SetStyles();
            }
        }
    }

    public bool IsCorrect => Checked && HasCorrectAnswer;

    /// <summary>
    /// True when LetterValue equals one whole entry of CorrectValue split on ';', whether or not
    /// the choice is checked. For example, with CorrectValue "A;C", LetterValue "C" gives true,
    /// while "AC" gives false.
    /// </summary>
    public bool HasCorrectAnswer =>
        !string.IsNullOrEmpty( LetterValue )
        && !string.IsNullOrEmpty(CorrectValue)
        && new List<string>( CorrectValue.Split(';') ).Contains( LetterValue );

    /// <summary>
    /// Not serialized. ShowCorrectAnswer assigns it outside single-page mode and reads it unchanged
    /// in single-page mode.
    /// </summary>
    public bool IsAnswerCorrectOverall { get; set; }

    [JsonProperty]
    public string? CorrectAnswer { get; set; }

    [JsonProperty]
    public string? SavedAnswer
    {
        get => _savedAnswer;
        set
        {
            // Uses the same change check as Checked, so DropDown colors follow a new answer
            // straight away.
            if (SetProperty(ref _savedAnswer, value))
            {
                SetStyles();
            }
        }
    }

    /// <summary>
    /// A ';' in CorrectValue marks a question with several correct letters, and Reset handles such
    /// choices in its last branch.
    /// </summary>
    private bool MultipleChoice => CorrectValue != null && CorrectValue.Contains(';');

    public void Reset()
    {
        // For a single-answer question, the chosen choice is locked and the other choices are
        // unlocked.
        if (Checked && !MultipleChoice)
        {
            ReadOnly = true;
            SetStyles();
        }
        else if(!Checked && !MultipleChoice)
        {
            ReadOnly = false;
            SetStyles();
        }
        else
        {
                // For a multi-answer question, the choice is cleared instead. The setters restyle
                // only if Checked or SavedAnswer actually change.
                Checked = false;
                SavedAnswer = null;
        }
    }

    /// <summary>
    /// Restores the default Radio look. The MatchingChoice colors used by DropDown choices are left
    /// untouched.
    /// </summary>
    public void ResetStyles()
    {
        CheckedImageColor = QuestionnaireColors.Default;
        BorderBackgroundColor = QuestionnaireColors.DefaultBg;
        BorderPadding = 0;
        BorderStrokeThickness = 0d;
        BorderStroke = QuestionnaireColors.Default;
        LabelTextColor = QuestionnaireColors.Default;
        LabelFontSize = 16;
    }

    private void SetStyles()
    {
        // Any exception thrown while assigning styles is caught here, and the method simply
        // returns.
        try
        {
            // Only Radio and DropDown choices get styles; other types keep whatever values they
            // already hold.
            switch (Type)
            {
                case QuestionTypes.Radio:
                    // With no attempts remaining, a Radio choice keeps its present colors, such as
                    // those set by ShowCorrectAnswer.
                    if (!HasAttemptsRemaining) return;
                    // Styles for images and material components.
                    CheckedImageColor = ReadOnly ? QuestionnaireColors.Disabled : QuestionnaireColors.Default;
                    BorderBackgroundColor = ReadOnly ? QuestionnaireColors.DisabledBg : QuestionnaireColors.DefaultBg;
                    // A checked choice gets padding 4, a 1-wide border and 18-point text. An
                    // unchecked choice goes back to 0, 0 and 16.
                    BorderPadding = Checked ? 4 : 0;
                    BorderStrokeThickness = Checked ? 1 : 0;
                    BorderStroke = ReadOnly ? QuestionnaireColors.Disabled : QuestionnaireColors.Default;
                    LabelTextColor = ReadOnly ? QuestionnaireColors.Disabled : QuestionnaireColors.Default;
                    LabelFontSize = Checked ? 18 : 16;
                    break;

                case QuestionTypes.DropDown:
                    MatchingChoiceBorderBackgroundColor = ReadOnly ? QuestionnaireColors.DisabledBg : QuestionnaireColors.DefaultBg;
                    MatchingChoicePickerTextColor = ReadOnly ? QuestionnaireColors.Disabled : QuestionnaireColors.Default;
                    MatchingChoiceLabelTextColor = ReadOnly ? QuestionnaireColors.Disabled : QuestionnaireColors.Default;
                    break;
            }
        }
        catch (Exception)
        {
        }
    }

    // single page only bool set to true whenever dealing inside of a single page question set that should only ever work inside of one
    public void ShowCorrectAnswer(bool singlePage = false, bool showCorrectAnswerOnFeedback = false)
    {
        switch (Type)
        {
            case QuestionTypes.Radio:
                // Outside single-page mode, IsAnswerCorrectOverall is recomputed here. If the
                // choice is not both checked and correct, the method returns below without
                // restyling. In single-page mode that early return is skipped.
                if (!singlePage) IsAnswerCorrectOverall = IsCorrect;

                if (!IsAnswerCorrectOverall && !singlePage) return;

                // A checked choice turns green if it is correct and red if it is not. An unchecked
                // choice is greyed.
                if (Checked)
                {
                    BorderBackgroundColor = IsCorrect ? QuestionnaireColors.SuccessBg : QuestionnaireColors.DangerBg;
                    BorderStroke = IsCorrect ? QuestionnaireColors.Success : QuestionnaireColors.Danger;
                    LabelTextColor = IsCorrect ? QuestionnaireColors.Success : QuestionnaireColors.Danger;
                    CheckedImageColor = IsCorrect ? QuestionnaireColors.Success : QuestionnaireColors.Danger;
                }
                else
                {
                    BorderBackgroundColor = QuestionnaireColors.DisabledBg;
                    BorderStroke = QuestionnaireColors.Disabled;
                    LabelTextColor = QuestionnaireColors.Disabled;
                    CheckedImageColor = QuestionnaireColors.Disabled;
                }

                // Without feedback, the colors above are the final result.
                if (!showCorrectAnswerOnFeedback) return;

                // With feedback, these assignments overwrite the colors above, so every correct
                // letter shows green even when unchecked. For example, with CorrectValue "B", a
                // checked A turns red, an unchecked B turns green and an unchecked C turns grey.
                BorderBackgroundColor =
                    HasCorrectAnswer
                        ? QuestionnaireColors.SuccessBg
                        : Checked
                            ? QuestionnaireColors.DangerBg
                            : QuestionnaireColors.DisabledBg;

                BorderStroke =
                    HasCorrectAnswer
                        ? QuestionnaireColors.Success
                        : Checked
                            ? QuestionnaireColors.Danger
                            : QuestionnaireColors.Disabled;

                LabelTextColor =
                    HasCorrectAnswer
                        ? QuestionnaireColors.Success
                        : Checked
                            ? QuestionnaireColors.Danger
                            : QuestionnaireColors.Disabled;

                CheckedImageColor =
                    HasCorrectAnswer
                        ? QuestionnaireColors.Success
                        : Checked
                            ? QuestionnaireColors.Danger
                            : QuestionnaireColors.Disabled;

                break;

            case QuestionTypes.DropDown:
                // Equal values, including both null, give green. A differing non-blank answer
                // gives red, and a differing blank answer gives grey.
                MatchingChoiceBorderBackgroundColor = CorrectAnswer == SavedAnswer
                    ? QuestionnaireColors.SuccessBg
                    : !string.IsNullOrWhiteSpace(SavedAnswer)
                        ? QuestionnaireColors.DangerBg
                        : QuestionnaireColors.DisabledBg;
                break;
        }
    }

    [JsonProperty] public string LetterValue { get; set; } = string.Empty;

    [JsonProperty] public string CorrectValue { get; set; } = string.Empty;

    [JsonProperty]
    public string ChoiceText { get; set; } = string.Empty;

    [JsonProperty]
    public string ChoiceAudio { get; set; } = string.Empty;

    /// <summary>
    /// Starts empty rather than null, though Reset can later set SavedAnswer to null.
    /// </summary>
    private string _savedAnswer = string.Empty;

    [JsonProperty]
    public List<string> DropdownChoices { get; set; } = new List<string>();

    /// <summary>
    /// These generated observable properties are the binding targets for styling. They have no
    /// [JsonProperty], so they are left out of serialization.
    /// </summary>
    [ObservableProperty] Color _borderBackgroundColor;
    [ObservableProperty] float _borderPadding;
    [ObservableProperty] private double _borderStrokeThickness = 0f;
    [ObservableProperty] private Color _borderStroke;
    [ObservableProperty] private Color _labelTextColor;
    [ObservableProperty] private double _labelFontSize;
    [ObservableProperty] private Color _matchingChoiceBorderBackgroundColor;
    [ObservableProperty] private Color _matchingChoicePickerTextColor;
    [ObservableProperty] private Color _matchingChoiceLabelTextColor;
    [ObservableProperty] private bool _matchingChoicePickerIsVisible = false;
    [ObservableProperty] private string _matchingChoicePickerTitle;
}
