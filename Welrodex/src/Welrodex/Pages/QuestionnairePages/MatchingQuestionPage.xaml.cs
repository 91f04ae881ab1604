/*
 * Builds a matching question as one picker row per choice and keeps the rows' answer lists apart,
 * so an answer picked in one row drops out of the others. Every row starts from _choiceEntries,
 * which holds the choices' answers in their original order behind a blank first entry. After each
 * pick, OnOptionSelection rewrites all the lists. Submitting first checks that every row is
 * answered, and trying again rebuilds every row from the question.
 */
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Utilities;
using Newtonsoft.Json;

namespace Welrodex.Pages.QuestionnairePages;

public sealed partial class MatchingQuestionPage : QuestionPage
{
    private Question CurrentQuestion { get; set; }

    /// <summary>
    /// Master order of the answer lists; index 0 is the blank entry that lets a row show no answer.
    /// </summary>
    [JsonProperty]
    private List<string> _choiceEntries = new();

    public MatchingQuestionPage(Question question, NavigationParameter parameters = null) : base(question,
        null, 0, parameters)
    {
        InitializeComponent();
        CurrentQuestion = question;
        BuildOptions(question.MatchingQuestionChoices);
    }

    private void BuildOptions(List<MatchingQuestionChoice> choices)
    {
        if (Question == null)
            throw new NullReferenceException(nameof(Question));
        ChoiceViews.Clear();
        // Null answers become empty strings, so every list holds only non-null text.
        _choiceEntries = choices.Select(choice => choice.MatchingQuestionChoiceAnswer ?? string.Empty).ToList();
        _choiceEntries.Insert(0, string.Empty);
        foreach (var choice in choices)
        {
            // Each row gets its own copy of the list, so removing an answer from one row leaves
            // the others untouched; Regex.Unescape turns escape sequences such as \n in the text
            // into real characters.
            ChoiceViews.Add(new MatchingChoiceView
            {
                ChoiceText = Unescape(choice.MatchingQuestionChoiceText ?? string.Empty).Trim(),
                CorrectAnswer = choice.MatchingQuestionChoiceAnswer,
                Choices = new ObservableCollection<string>(_choiceEntries),
            });
        }
        if (Attempt?.Questionnaire is not {RandomizeAnswers: false} && !Question.PreventRandomization)
            ChoiceViews = ChoiceViews.Shuffle();
        WireAndPlaceViews();
    }
    
    internal static string Unescape(string value)
    {
        try
        {
            return value == null ? string.Empty : Regex.Unescape(value);
        }
        catch (ArgumentException)
        {
            return value;
        }
    }
    
    public override void WireAndPlaceViews()
    {
        base.WireAndPlaceViews();

        // Subscribes to the rows just built, so each rebuild wires its fresh rows.
        foreach (var choiceView in ChoiceViews.Select(x => x as MatchingChoiceView))
        {
            if (choiceView != null)
            {
                choiceView.OnMatchSelection +=
                    OnOptionSelection;
            }
        }
    }

    public override bool IsAnswered => ChoiceViews.All(x => x.IsAnswered);

    private async void OnOptionSelection(object sender, MatchSelectionEventArgs eventArgs)
    {
        // The handler is async void, so any exception is swallowed here rather than escaping it.
        try
        {
            if (sender is not MatchingChoiceView || eventArgs == null)
                return;
            foreach (var choiceView in ChoiceViews.Select(x => x as MatchingChoiceView))
            {
                if (choiceView != null)
                {
                    // Events stay suspended while the list changes, or rewriting the list would
                    // report false picks back here.
                    choiceView.SuspendSelectionChangeEvent = true;
                    var prevSelection = choiceView.SelectedAnswer;
                    // A released answer returns in master order. Example: master [blank, Red,
                    // Blue, Green], list [blank, Green] and previous Red give [blank, Red, Green].
                    if (!string.IsNullOrEmpty(eventArgs.PreviousChoice) &&
                        !choiceView.Choices.Contains(eventArgs.PreviousChoice))
                    {
                        var newChoicesCopy = new List<string>(choiceView.Choices.ToArray())
                        {
                            eventArgs.PreviousChoice
                        };
                        var newChoicesOrdered = new List<string>(_choiceEntries.ToArray());
                        newChoicesOrdered.RemoveAll(x => !newChoicesCopy.Contains(x));
                        choiceView.Choices = new ObservableCollection<string>(newChoicesOrdered);
                    }

                    // The newly picked answer is taken out of every other row's list.
                    if (!string.IsNullOrEmpty(eventArgs.SelectedChoice) && !ReferenceEquals(choiceView, sender) &&
                        choiceView.Choices.Contains(eventArgs.SelectedChoice))
                        choiceView.Choices.Remove(eventArgs.SelectedChoice);

                    // Yielding lets pending UI work from the list change run before the earlier
                    // selection is put back and events resume.
                    await Task.Yield();
                    choiceView.SelectedAnswer = prevSelection;
                    choiceView.SuspendSelectionChangeEvent = false;
                }
            }
        }
        catch (Exception)
        {
            // ignored
        }
    }

    protected override async void SubmitButtonClicked(object sender, EventArgs eventArgs)
    {
        try
        {
            if (!await CheckAndPromptForCompleteness())
                return;
            // Hidden before finalizing, so the answer is submitted only once.
            SubmitButtonIsVisible = false;
            await FinalizeQuestionCompletion();
        }
        catch (Exception)
        {
            // ignored
        }
    }

    public override void TryAgainButtonClicked(object sender, EventArgs eventArgs)
    {
        base.TryAgainButtonClicked(sender, eventArgs);
        // Rebuilding creates fresh rows with the full answer list, which undoes every removal made
        // during the last attempt.
        ChoiceViews.Clear();
        BuildOptions(CurrentQuestion.MatchingQuestionChoices);
    }
}
