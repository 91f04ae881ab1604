/*
 * Base page of one quiz question opened on its own (a QUESTION link), adapted from the older
 * version's QuestionPage. It shows the question text and image above a column of choice views that
 * the derived pages build into ChoiceViews and place with WireAndPlaceViews. Submitting locks the
 * page and its choices, counts the attempt, shows the correct or incorrect feedback and, when the
 * answer counts, marks the owner link viewed; Try Again unlocks the choices while attempts remain.
 * Used directly (true-or-false and other single-pick questions) it builds tick choices itself.
 */
using System.Text.RegularExpressions;
using System.Web;
using Welrodex.Helpers;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Pages.Templates;
using Welrodex.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Pages.QuestionnairePages;

public class QuestionPage : BackgroundImageBase
{
    private readonly VerticalStackLayout _choicesLayout = new() { Spacing = 16 };
    private readonly Label _feedbackLabel = new() { FontAttributes = FontAttributes.Bold, IsVisible = false };
    private readonly Button _submitButton = new() { Text = "Submit Answer" };
    private readonly Button _tryAgainButton = new() { Text = "Try Again", IsVisible = false };
    private readonly NavigationParameter _parameters;

    protected Question Question { get; }

    protected QuestionnaireAttempt Attempt { get; }

    protected List<QuestionChoiceView> ChoiceViews { get; set; } = new();

    /// <summary>
    /// Set by FinalizeQuestionCompletion and cleared by Try Again; new choice views take it on when
    /// they are placed.
    /// </summary>
    public bool ReadOnly { get; private set; }

    public bool SubmitButtonIsVisible
    {
        get => _submitButton.IsVisible;
        set => _submitButton.IsVisible = value;
    }

    public QuestionPage(Question question, NavigationParameter parameters = null)
        : this(question, null, 0, parameters)
    {
    }

    public QuestionPage(Question question, QuestionnaireAttempt attempt, int index, NavigationParameter parameters = null)
    {
        Question = question;
        Attempt = attempt ?? question?.CurrentAttempt;
        _parameters = parameters;

        Title = Attempt != null
            ? $"Question {index + 1} of {Attempt.Questions.Length}"
            : parameters?.ContentPageTitle ?? string.Empty;

        var layout = new VerticalStackLayout { Padding = 16, Spacing = 16 };
        if (question != null)
        {
            if (!string.IsNullOrWhiteSpace(question.QuestionImage))
            {
                var fileAccessService = App.ServiceProvider.GetRequiredService<IFileAccessService>();
                layout.Children.Add(new Microsoft.Maui.Controls.Image
                {
                    HeightRequest = 105,
                    HorizontalOptions = LayoutOptions.Center,
                    Source = ImageSource.FromFile(fileAccessService.CombinePaths(
                        fileAccessService.GetCurrentConfigAssetsLocation(), question.QuestionImage.Trim('/')))
                });
            }

            layout.Children.Add(new Label
            {
                Text = HttpUtility.HtmlDecode(Regex.Unescape(question.QuestionText ?? string.Empty).Trim())
            });
        }

        layout.Children.Add(_choicesLayout);
        layout.Children.Add(_feedbackLabel);
        layout.Children.Add(_submitButton);
        layout.Children.Add(_tryAgainButton);
        Content = new ScrollView { Content = layout };

        _submitButton.Clicked += SubmitButtonClicked;
        _tryAgainButton.Clicked += TryAgainButtonClicked;

        // Opened directly (true or false and other single picks), the page builds its tick choices
        // itself; the derived pages build theirs in their own constructors.
        if (question != null && GetType() == typeof(QuestionPage))
        {
            ChoiceViews.AddRange(QuestionHelpers.BuildCheckChoiceViews(question));
            WireAndPlaceViews();
        }
    }

    public virtual bool IsAnswered => ChoiceViews.Any(x => x.IsAnswered);

    /// <summary>
    /// A tick choice counts when its tick matches whether its letter is a correct one, so every
    /// correct letter has to be ticked and no other; a matching row counts when its pick is its
    /// answer.
    /// </summary>
    public bool IsCorrect => ChoiceViews.Count > 0 && ChoiceViews.All(x =>
        x is CheckChoiceView checkChoiceView ? checkChoiceView.Checked == checkChoiceView.HasCorrectAnswer : x.IsCorrect);

    /// <summary>
    /// Rebuilds the choice area from ChoiceViews in list order, so the list order is the on-screen
    /// order.
    /// </summary>
    public virtual void WireAndPlaceViews()
    {
        _choicesLayout.Children.Clear();

        foreach (var choiceView in ChoiceViews)
        {
            choiceView.ReadOnly = ReadOnly;
            _choicesLayout.Children.Add(choiceView);
        }
    }

    /// <summary>
    /// Returns true when the answer may be submitted. An unanswered, editable question asks first,
    /// and "No" returns false.
    /// </summary>
    protected async Task<bool> CheckAndPromptForCompleteness()
    {
        if (ReadOnly || IsAnswered)
        {
            return true;
        }

        return await DisplayAlert("Question Incomplete",
            "The question is incomplete. Would you like to continue?", "Yes", "No");
    }

    protected virtual async void SubmitButtonClicked(object sender, EventArgs eventArgs)
    {
        try
        {
            if (!await CheckAndPromptForCompleteness())
                return;
            SubmitButtonIsVisible = false;
            await FinalizeQuestionCompletion();
        }
        catch (Exception)
        {
            // ignored
        }
    }

    /// <summary>
    /// ReadOnly is set before the feedback so no choice can change after grading. Attempt counts
    /// increase only for stand-alone questions. The owner link is marked viewed only outside an
    /// attempt, and only when a correct answer is not required or the answer is correct.
    /// </summary>
    protected async Task FinalizeQuestionCompletion()
    {
        if (Question == null)
            return;

        ReadOnly = true;
        SubmitButtonIsVisible = false;
        foreach (var choiceView in ChoiceViews)
        {
            choiceView.ReadOnly = true;
        }

        if (Attempt == null)
        {
            Question.CurrentNumOfAttempts++;
        }

        Question.ReadOnly = true;
        var correct = IsCorrect;
        Question.HasCorrectAnswer = correct;

        var showCorrectAnswer = !correct && !Question.HasAttemptsRemaining &&
                                Question.QuestionShowCorrectAnswerOnFinalAttempt;
        foreach (var choiceView in ChoiceViews)
        {
            switch (choiceView)
            {
                case CheckChoiceView checkChoiceView:
                    checkChoiceView.ShowCorrectAnswer(true, showCorrectAnswer);
                    break;
                case MatchingChoiceView matchingChoiceView:
                    matchingChoiceView.ShowCorrectAnswer(showCorrectAnswer
                        ? matchingChoiceView.CorrectAnswer
                        : matchingChoiceView.SelectedAnswer);
                    break;
            }
        }

        _feedbackLabel.Text = correct
            ? Question.QuestionCorrectFeedback
            : Question.HasAttemptsRemaining || string.IsNullOrEmpty(Question.QuestionFinalAttemptIncorrectFeedback)
                ? Question.QuestionIncorrectFeedback
                : Question.QuestionFinalAttemptIncorrectFeedback;
        _feedbackLabel.TextColor = correct ? Colors.Green : Colors.Red;
        _feedbackLabel.IsVisible = !string.IsNullOrEmpty(_feedbackLabel.Text);
        _tryAgainButton.IsVisible = !correct && Question.HasAttemptsRemaining;

        if (Attempt != null || _parameters?.OwnerLink == null ||
            (Question.QuestionRequireCorrectAnswerToMarkViewed && !correct))
            return;

        var linkService = App.ServiceProvider.GetRequiredService<ILinkService>();
        var viewedContentService = App.ServiceProvider.GetRequiredService<IViewedContentService>();
        var ownerLink = await linkService.GetLinkContextByIdAsync(_parameters.OwnerLink.LinkId, viewedContentService);
        if (ownerLink != null)
        {
            App.ServiceProvider.GetRequiredService<ViewModelBase>().SetLastActiveContentAsViewedHandler(ownerLink);
        }
    }

    /// <summary>
    /// Unlocks the question and resets its choices so it can be answered again.
    /// </summary>
    public virtual void TryAgainButtonClicked(object sender, EventArgs eventArgs)
    {
        if (Question == null)
            return;

        ReadOnly = false;
        Question.ReadOnly = false;
        foreach (var choiceView in ChoiceViews)
        {
            choiceView.ReadOnly = false;
            choiceView.Reset();
        }

        _feedbackLabel.IsVisible = false;
        _tryAgainButton.IsVisible = false;
        SubmitButtonIsVisible = true;
    }
}
