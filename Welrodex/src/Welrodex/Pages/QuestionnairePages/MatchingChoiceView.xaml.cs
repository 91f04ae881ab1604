/*
 * Shows one matching item as a label with a picker of candidate answers, and reports each new pick
 * to the page so it can adjust the other items' lists. OnSelectionChange stores the pick in
 * SavedAnswer and raises OnMatchSelection with the new and previous values. While the page
 * rewrites Choices it sets SuspendSelectionChangeEvent, so its own changes are not reported back.
 * Grading compares the picker's current item with CorrectAnswer.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Welrodex.Models.ContentDatabase;
using Welrodex.Utilities;

namespace Welrodex.Pages.QuestionnairePages;

[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
public partial class MatchingChoiceView : QuestionChoiceView
{
    #region Fields / Properties

    public event EventHandler<MatchSelectionEventArgs> OnMatchSelection;
    
    private static readonly BindableProperty ChoicesProperty = BindableProperty.Create(
        nameof(Choices),
        typeof(ObservableCollection<string>),
        typeof(MatchingChoiceView),
        null,
        BindingMode.TwoWay);

    [JsonProperty]
    public ObservableCollection<string> Choices
    {
        get => (ObservableCollection<string>)GetValue(ChoicesProperty);
        set => SetValue(ChoicesProperty, value);
    }

    public QuestionnaireQuestion Model { get; set; }

    [JsonProperty] public string CorrectAnswer { get; set; }

    /// <summary>
    /// The last reported pick, kept so the next event can hand it back to the other lists.
    /// </summary>
    [JsonProperty] private string PreviousSelectedAnswer { get; set; }

    [JsonProperty] public string SavedAnswer { get; set; }

    public string SelectedAnswer
    {
        // Read from the picker itself, so it is null when nothing is selected.
        get => MatchingChoicePicker.SelectedItem?.ToString();
        set
        {
            // Skips reassigning an equal item, so putting back an unchanged selection does not
            // disturb the picker.
            if (MatchingChoicePicker.SelectedItem == null || !MatchingChoicePicker.SelectedItem.Equals(value))
                MatchingChoicePicker.SelectedItem = value;
        }
    }

    public bool SuspendSelectionChangeEvent { get; set; }

    #endregion

    #region Methods

    public MatchingChoiceView()
    {
        InitializeComponent();
        BuildOptions();
    }

    protected void BuildOptions()
    {
        BindingContext = this;
        SetStyles();
        var tapGestureRecognizer = new TapGestureRecognizer();
        // Tapping anywhere on the row opens the picker.
        tapGestureRecognizer.Tapped += (_, _) => MatchingChoicePicker.Focus();
        GestureRecognizers.Add(tapGestureRecognizer);
    }

    private static void OnChoicesChanged(BindableObject bindable, object oldValue,
        object newValue)
    {
        if (newValue == null || newValue == oldValue)
            return;
        try
        {
            var matchingView = (MatchingChoiceView)bindable;
            matchingView.MatchingChoicePicker.ItemsSource = (ObservableCollection<string>)newValue;
            matchingView.SelectedAnswer = matchingView.SavedAnswer;
        }
        catch (Exception)
        {
            // ignored
        }
    }

    public void OnSelectionChange(object sender, EventArgs eventArgs)
    {
        if (sender == null)
            return;
        // SavedAnswer is updated even while events are suspended, so it follows the picker during
        // page-driven list changes too.
        SavedAnswer = ((Picker)sender).SelectedItem?.ToString();
        if (SuspendSelectionChangeEvent || SavedAnswer == null)
            return;
        // The event is raised for every new pick, the first included; PreviousSelectedAnswer is
        // updated only after raising, so the handler still sees the old value.
        if (PreviousSelectedAnswer != SavedAnswer)
            OnMatchSelection?.Invoke(this,
                new MatchSelectionEventArgs(SavedAnswer, PreviousSelectedAnswer));
        PreviousSelectedAnswer = SavedAnswer;
    }

    public override void Reset()
    {
        MatchingChoicePicker.SelectedItem = -1;
        SelectedAnswer = null;
        SetStyles();
    }

    public override void SetStyles()
    {
        try
        {
            MatchingChoiceBorder.BackgroundColor = ReadOnly ? DisabledBg : DefaultBg;
            MatchingChoicePicker.TextColor = ReadOnly ? Disabled : Default;
            MatchingChoiceLabel.TextColor = ReadOnly ? Disabled : Default;
        }
        catch (Exception)
        {
            // ignored
        }
    }

    public void ShowCorrectAnswer(string answer)
    {
        // The border colour is set before the picker moves, so it grades the user's own pick and
        // not the answer being shown.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            MatchingChoiceBorder.BackgroundColor = IsCorrect ? SuccessBg : DangerBg;
            // If answer is not in Choices, IndexOf gives -1 and the picker shows no selection.
            MatchingChoicePicker.SelectedIndex = Choices.IndexOf(answer);
            MatchingChoicePicker.TextColor = Success;
            MatchingChoiceLabel.FontAttributes = FontAttributes.Bold;
        });
    }

    #endregion

    /// <summary>
    /// A locked item counts as answered even with nothing picked.
    /// </summary>
    public override bool IsAnswered => ReadOnly || !string.IsNullOrEmpty(SelectedAnswer);

    /// <summary>
    /// The blank entry never counts as correct; the match is an exact, case-sensitive string
    /// comparison.
    /// </summary>
    public override bool IsCorrect => !string.IsNullOrEmpty(SelectedAnswer) && !string.IsNullOrEmpty(CorrectAnswer) &&
                                      CorrectAnswer.Equals(SelectedAnswer);
}

public class MatchSelectionEventArgs(string selectedChoice, string previousChoice) : EventArgs
{
    public string SelectedChoice { get; private set; } = selectedChoice;

    public string PreviousChoice { get; private set; } = previousChoice;
}
