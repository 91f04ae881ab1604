/*
 * Shows one tappable answer option for a choice question: each tap flips Checked, and the tap is
 * either graded at once or left for ShowCorrectAnswer on submit. A change to Checked runs
 * OnCheckedChanged, which passes ChoiceModel to ToggleCommand, and then SetStyles redraws the
 * option from Checked and ReadOnly. When CorrectValue lists several letters separated by
 * semicolons, the question counts as multiple choice and immediate grading is switched off. Reset
 * and ShowCorrectAnswer are called from outside to restore or reveal the option's state between
 * attempts.
 */
using System.ComponentModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using Welrodex.Models.ContentDatabase;
using Newtonsoft.Json;
using Welrodex.Utilities;

namespace Welrodex.Pages.QuestionnairePages;

public sealed partial class CheckChoiceView : QuestionChoiceView
{
    public event EventHandler<ChoiceCheckEventArgs> OnToggle;

    public EventHandler OnCorrectAnswer { get; set; }
    
    public EventHandler OnInCorrectAnswer { get; set; }

    /// <summary>
    /// While false, SetStyles returns early, so colours set by ShowCorrectAnswer stay on screen.
    /// </summary>
    [JsonProperty] public bool HasAttemptsRemaining { get; set; } = true;

    [JsonProperty] public string LetterValue { get; set; }

    [JsonProperty] public string CorrectValue { get; set; }

    [JsonProperty] public bool GradeImmediately { get; set; }

    private static readonly BindableProperty CheckedProperty = BindableProperty.Create(nameof(Checked), typeof(bool),
        typeof(CheckChoiceView), false,
        BindingMode.TwoWay, propertyChanged: OnCheckedChanged);

    private static readonly BindableProperty CheckedImageSourceProperty =
        BindableProperty.Create(nameof(CheckedImageSource), typeof(FontImageSource), typeof(CheckChoiceView),
            new FontImageSource { Glyph = "\uf584" },
            BindingMode.TwoWay);

    public static readonly BindableProperty ToggleCommandProperty = BindableProperty.Create(nameof(ToggleCommand),
        typeof(ICommand), typeof(CheckChoiceView), null, BindingMode.TwoWay);

    public static readonly BindableProperty ChoiceModelProperty =
        BindableProperty.Create(nameof(ChoiceModel), typeof(QuestionChoice), typeof(CheckChoiceView), null,
            BindingMode.OneWay);

    /// <summary>
    /// Set by every tap that gets past the ReadOnly check; with GradeImmediately it keeps later
    /// taps from changing Checked.
    /// </summary>
    private bool _hasBeenAnswered;

    public CheckChoiceView()
    {
        InitializeComponent();
        // Makes this view the source for its own bindings.
        BindingContext = this;
        SetStyles();
        var tapGestureRecognizer = new TapGestureRecognizer();
        tapGestureRecognizer.Tapped += CheckChoiceViewOnTapped;
        GestureRecognizers.Add(tapGestureRecognizer);
    }

    private void CheckChoiceViewOnTapped(object sender, TappedEventArgs eventArgs)
    {
        if (ReadOnly)
            return;
        // A single tap cannot judge an answer with more than one correct letter, so multiple
        // choice always waits for submit.
        if (MultipleChoice)
            GradeImmediately = false;
        if (!_hasBeenAnswered || !GradeImmediately)
        {
            // Checked is flipped while ReadOnly is still false, so OnCheckedChanged still runs
            // ToggleCommand before the option locks below.
            Checked = !Checked;
            OnToggle?.Invoke(this, new ChoiceCheckEventArgs(Checked));
            if (GradeImmediately && !ReadOnly)
            {
                // Locking here makes an immediately graded choice final: the next tap returns at
                // the ReadOnly check.
                ReadOnly = true;
                if (IsCorrect)
                    OnCorrectAnswer?.Invoke(this, EventArgs.Empty);
                else
                    OnInCorrectAnswer?.Invoke(this, EventArgs.Empty);
            }
        }

        _hasBeenAnswered = true;
        SetStyles();
    }

    public override bool IsAnswered => Checked;

    public override bool IsCorrect => Checked && HasCorrectAnswer;

    /// <summary>
    /// Example: CorrectValue "A;C" splits into A and C, so LetterValue "C" is correct and "B" is
    /// not; an empty value on either side means no correct answer.
    /// </summary>
    public bool HasCorrectAnswer => !string.IsNullOrEmpty(LetterValue) && !string.IsNullOrEmpty(CorrectValue) &&
                                    new List<string>(CorrectValue.Split(";")).Contains(LetterValue);

    public bool IsAnswerCorrectOverall { get; set; }

    public override void Reset()
    {
        // A single-choice option keeps its answer: an answered one is locked, an unanswered one is
        // unlocked, and neither is unchecked. Only multiple-choice options go through base.Reset
        // and lose Checked.
        if (IsAnswered)
        {
            if (!MultipleChoice)
            {
                ReadOnly = true;
                SetStyles();
                return;
            }
        }
        else if (!MultipleChoice)
        {
            ReadOnly = false;
            SetStyles();
            return;
        }

        base.Reset();
        Checked = false;
    }

    public override void SetStyles()
    {
        // Any styling exception is swallowed, so a redraw never fails a tap or a reset.
        try
        {
            if (!HasAttemptsRemaining)
                return;
            CheckedImageSource.Color = ReadOnly ? Disabled : Default;
            CheckedImageSource = !Checked ? new FontImageSource { Glyph = "\uf584" } : new FontImageSource { Glyph = "\uf271" };
            CheckChoiceBorder.BackgroundColor = ReadOnly ? DisabledBg : DefaultBg;
            CheckChoiceBorder.Padding = Checked ? (Thickness)16 : (Thickness)8;
            CheckChoiceBorder.StrokeThickness = Checked ? 1 : 0;
            CheckChoiceBorder.Stroke = ReadOnly ? Disabled : Default;
            CheckChoiceLabel.TextColor = ReadOnly ? Disabled : Default;
            CheckChoiceLabel.FontSize = Checked ? 18 : 16;
            CheckChoiceLabel.FontAttributes = Checked ? FontAttributes.Bold : FontAttributes.None;
        }
        catch (Exception)
        {
            // ignored
        }
    }

    [JsonProperty]
    public bool Checked
    {
        get => (bool)GetValue(CheckedProperty);
        set => SetValue(CheckedProperty, value);
    }

    public void ShowCorrectAnswer(bool singlePage = false, bool showCorrectAnswerOnFeedback = false)
    {
        // Single-page callers do not record the per-option result in IsAnswerCorrectOverall.
        if (!singlePage)
            IsAnswerCorrectOverall = IsCorrect;
        // Marshalled to the main thread because it changes UI state and may be called from another
        // thread.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            if (Checked)
            {
                CheckChoiceBorder.BackgroundColor = IsCorrect ? SuccessBg : DangerBg;
                CheckChoiceBorder.Padding = IsCorrect ? (Thickness) 16 : (Thickness) 8;
                CheckChoiceBorder.Stroke = IsCorrect ? Success : Danger;
                CheckChoiceLabel.TextColor = IsCorrect ? Success : Danger;
                CheckedImageSource.Color = IsCorrect ? Success : Danger;
            }
            else if (showCorrectAnswerOnFeedback)
            {
                // Unchecked options are marked only when feedback asks for it: correct letters the
                // user missed turn green and the rest turn grey.
                CheckChoiceBorder.BackgroundColor = HasCorrectAnswer ? SuccessBg : DisabledBg;
                CheckChoiceBorder.Padding = (Thickness)16;
                CheckChoiceBorder.Stroke = HasCorrectAnswer ? Success : Disabled;
                CheckChoiceLabel.TextColor = HasCorrectAnswer ? Success : Disabled;
                CheckedImageSource.Color = HasCorrectAnswer ? Success : Disabled;
            }
        });
    }

    public FontImageSource CheckedImageSource
    {
        get => (FontImageSource)GetValue(CheckedImageSourceProperty);
        set => SetValue(CheckedImageSourceProperty, value);
    }

    public ICommand ToggleCommand
    {
        get => (ICommand)GetValue(ToggleCommandProperty);
        set => SetValue(ToggleCommandProperty, value);
    }

    private static void OnCheckedChanged(BindableObject bindable, object oldValue, object newValue)
    {
        try
        {
            if (newValue == null || oldValue == newValue)
                return;
            var choiceView = (CheckChoiceView) bindable;
            // A locked option does not forward changes, so a change made while ReadOnly never
            // reaches ToggleCommand.
            if (choiceView.ReadOnly) return;
            // The command receives ChoiceModel, not the view; if there is no command or CanExecute
            // is false, nothing happens.
            if (choiceView.ToggleCommand?.CanExecute(choiceView.ChoiceModel) ?? false)
                choiceView.ToggleCommand.Execute(choiceView.ChoiceModel);
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// A semicolon means several letters are correct, because HasCorrectAnswer splits CorrectValue
    /// on it.
    /// </summary>
    private bool MultipleChoice =>
        CorrectValue != null && CorrectValue.Contains(';');
}

public class ChoiceCheckEventArgs(bool selected) : EventArgs
{
    public bool Selected { get; private set; } = selected;
}
