/*
 * Steps through the questions of one questionnaire attempt, shown modally, adapted from the older
 * version's QuestionPage and QuestionnaireNavigationPage. Each question's choices are built once
 * into Question.Choices (tick choices or matching drop-downs), so answers travel with the attempt
 * and its saved state. With feedback on, Submit grades the question at once and Try Again unlocks it
 * while attempts remain; otherwise questions are graded when the attempt finishes. An optional
 * countdown, per question or for the whole questionnaire, submits or finishes when it runs out.
 * Finishing (after the review page when attempt review is on) grades every question, records the
 * score and closes the modal; exiting asks whether to keep the attempt to resume later.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Web;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Constants;
using Welrodex.Helpers;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Welrodex.Pages.QuestionnairePages;
using Welrodex.Utilities;
using Microsoft.Extensions.Logging;
using Timer = Welrodex.Models.Generic.Timer;

namespace Welrodex.ViewModels.QuestionnairePages;

public partial class QuestionnaireQuestionsPageViewModel : ViewModelBase
{
    private readonly IAlertService _alertService;
    private readonly IAppSettingsService _appSettingsService;
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService;
    private readonly IFileAccessService _fileAccessService;
    private readonly ILinkService _linkService;
    private readonly ILogger<QuestionnaireQuestionsPageViewModel> _logger;
    private readonly INavigationService _navigationService;
    private readonly IQuestionnaireAttemptService _questionnaireAttemptService;
    private readonly IQuestionnaireAttemptStateService _questionnaireAttemptStateService;

    /// <summary>
    /// Set on the first Appearing; until then a change of CurrentQuestionNumber only records the
    /// number.
    /// </summary>
    private bool _initialized;

    private bool _finishing;
    private Timer _timer;
    private QuestionType _questionType;

    [ObservableProperty] private QuestionnaireAttempt _attempt;
    [ObservableProperty] private int _currentQuestionNumber;
    [ObservableProperty] private bool _reviewMode;
    [ObservableProperty] private ObservableCollection<string> _questionNumberPickerChoices = new();
    [ObservableProperty] private int _maxQuestions;

    [ObservableProperty] private Question _currentQuestion;
    [ObservableProperty] private string _questionText;
    [ObservableProperty] private ImageSource _questionImage;
    [ObservableProperty] private string _questionHint;
    [ObservableProperty] private string _questionFeedback;
    [ObservableProperty] private Color _feedbackColor;
    [ObservableProperty] private bool _showFeedback;

    [ObservableProperty] private bool _isBackEnabled;
    [ObservableProperty] private bool _isForwardEnabled;
    [ObservableProperty] private bool _isFinishEnabled;
    [ObservableProperty] private bool _submitButtonIsVisible;
    [ObservableProperty] private bool _tryAgainButtonIsVisible;

    [ObservableProperty] private bool _questionCategoryTimerGridIsVisible;
    [ObservableProperty] private bool _timerIsVisible;
    [ObservableProperty] private string _timeRemainingDisplayText;

    public QuestionnaireQuestionsPageViewModel(
        IAlertService alertService,
        IAppSettingsService appSettingsService,
        IContentDatabaseAccessService contentDatabaseAccessService,
        IFileAccessService fileAccessService,
        ILinkService linkService,
        ILogger<QuestionnaireQuestionsPageViewModel> logger,
        INavigationService navigationService,
        IQuestionnaireAttemptService questionnaireAttemptService,
        IQuestionnaireAttemptStateService questionnaireAttemptStateService)
    {
        _alertService = alertService;
        _appSettingsService = appSettingsService;
        _contentDatabaseAccessService = contentDatabaseAccessService;
        _fileAccessService = fileAccessService;
        _linkService = linkService;
        _logger = logger;
        _navigationService = navigationService;
        _questionnaireAttemptService = questionnaireAttemptService;
        _questionnaireAttemptStateService = questionnaireAttemptStateService;
    }

    private bool GradeImmediately => CurrentQuestion?.GradeImmediately ?? true;

    private bool PreventBackwardNavigation => string.Equals(Attempt?.Questionnaire?.QuestionnairePreventBackwardNavigation,
        "true", StringComparison.InvariantCultureIgnoreCase);

    /// <summary>
    /// The picker numbers and the questions' choices are built as soon as the page hands over its attempt,
    /// so the picker has its items before its selected index is bound.
    /// </summary>
    partial void OnAttemptChanged(QuestionnaireAttempt value)
    {
        var count = value?.Questions.Length ?? 0;
        MaxQuestions = count;
        QuestionNumberPickerChoices = new ObservableCollection<string>(
            Enumerable.Range(1, count).Select(x => x.ToString()));
        foreach (var question in value?.Questions ?? [])
            BuildChoices(question);
    }

    partial void OnCurrentQuestionNumberChanged(int value)
    {
        // The picker reports -1 while its items are replaced; that is not a question.
        if (!_initialized || value < 0)
            return;

        MainThread.BeginInvokeOnMainThread(async () => await ShowQuestionAsync(value));
    }

    [RelayCommand]
    private async Task Appearing()
    {
        if (Attempt == null || Attempt.Questions.Length == 0)
            return;

        _initialized = true;
        await ShowQuestionAsync(Math.Clamp(CurrentQuestionNumber, 0, Attempt.Questions.Length - 1));
    }

    [RelayCommand]
    private void Disappearing()
    {
        _timer?.Pause();
    }

    private async Task ShowQuestionAsync(int index)
    {
        if (Attempt == null || index < 0 || index >= Attempt.Questions.Length)
            return;

        var question = Attempt.Questions[index];
        question.CurrentAttempt ??= Attempt;

        if (CurrentQuestion != question)
        {
            if (CurrentQuestion != null)
            {
                foreach (var choice in CurrentQuestion.Choices)
                    choice.PropertyChanged -= OnChoicePropertyChanged;
            }

            BuildChoices(question);
            foreach (var choice in question.Choices)
                choice.PropertyChanged += OnChoicePropertyChanged;
        }

        if (CurrentQuestionNumber != index)
            CurrentQuestionNumber = index;
        CurrentQuestion = question;

        QuestionText = HttpUtility.HtmlDecode(Regex.Unescape(question.QuestionText ?? string.Empty).Trim());
        QuestionImage = string.IsNullOrWhiteSpace(question.QuestionImage)
            ? null
            : ImageSource.FromFile(QuestionImagePath(question));
        _questionType = await GetQuestionTypeAsync(question);

        if (question.ReadOnly && (GradeImmediately || ReviewMode))
            ShowQuestionFeedback(question);
        else
            ShowFeedback = false;

        if (!ReviewMode && !question.ReadOnly)
        {
            Attempt.LastViewedQuestion = question;
            await SaveStateAsync();
        }

        StartTimer(question);
        RefreshState();
    }

    /// <summary>
    /// Builds the question's choices once, when the attempt is handed over (so that a question never shown
    /// reviews as unanswered); a matching question gets one
    /// drop-down row per item, any other question one tick choice per answer letter. Unless the
    /// question prevents it, the order is shuffled.
    /// </summary>
    private void BuildChoices(Question question)
    {
        if (question.Choices.Count == 0)
        {
            var choices = question.MatchingQuestionChoices.Count > 0
                ? QuestionHelpers.BuildMatchingChoiceModels(question)
                : QuestionHelpers.BuildCheckChoiceModels(question);

            if (!question.PreventRandomization)
                choices = choices.Shuffle();

            question.Choices = new ObservableCollection<QuestionChoice>(choices);
        }

        foreach (var choice in question.Choices)
        {
            choice.ReadOnly = question.ReadOnly || ReviewMode;
            choice.GradeImmediately = question.GradeImmediately;
            choice.HasAttemptsRemaining = question.HasAttemptsRemaining;
        }
    }

    private string QuestionImagePath(Question question) =>
        _fileAccessService.CombinePaths(_fileAccessService.GetCurrentConfigAssetsLocation(),
            question.QuestionImage.Trim('/'));

    private async Task<QuestionType> GetQuestionTypeAsync(Question question)
    {
        try
        {
            var connection = await _contentDatabaseAccessService.GetAsyncConnection();
            return connection == null
                ? null
                : await connection.Table<QuestionType>().FirstOrDefaultAsync(x => x.QuestionTypeId == question.QuestionType);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
            return null;
        }
    }

    /// <summary>
    /// A single-answer question keeps one tick: ticking a choice clears the others. A change to a
    /// choice also refreshes the hint and buttons.
    /// </summary>
    private void OnChoicePropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
    {
        if (sender is not QuestionChoice choice || CurrentQuestion == null ||
            eventArgs.PropertyName != nameof(QuestionChoice.Checked))
            return;

        if (choice.Checked && choice.CorrectValue?.Contains(';') != true)
        {
            foreach (var other in CurrentQuestion.Choices.Where(x => x != choice && x.Checked))
                other.Checked = false;
        }

        RefreshState();
    }

    [RelayCommand]
    private async Task DropdownChoiceChanged(QuestionChoice choice)
    {
        RefreshState();
        await SaveStateAsync();
    }

    private void RefreshState()
    {
        var question = CurrentQuestion;
        if (question == null)
            return;

        var count = Attempt?.Questions.Length ?? 0;
        IsBackEnabled = CurrentQuestionNumber > 0 && (ReviewMode || !PreventBackwardNavigation);
        IsForwardEnabled = CurrentQuestionNumber < count - 1;
        IsFinishEnabled = CurrentQuestionNumber == count - 1;
        SubmitButtonIsVisible = GradeImmediately && !question.ReadOnly && !ReviewMode;
        TryAgainButtonIsVisible = GradeImmediately && question.ReadOnly && !question.HasCorrectAnswer &&
                                  question.HasAttemptsRemaining && !ReviewMode && !_finishing;

        // The hint follows the question's stage: before answering, answered but still open, and
        // answered and locked.
        QuestionHint = _questionType == null
            ? string.Empty
            : !question.IsAnswered
                ? _questionType.QuestionTypeHint
                : question.ReadOnly
                    ? _questionType.QuestionTypeCompleteHint
                    : _questionType.QuestionTypeIncompleteHint;

        QuestionCategoryTimerGridIsVisible = TimerIsVisible || !string.IsNullOrWhiteSpace(question.QuestionCategoryName);
    }

    /// <summary>
    /// Every choice ticked exactly where its letter is correct, or every matching row set to its
    /// answer.
    /// </summary>
    private static bool IsQuestionCorrect(Question question) =>
        question.Choices.Count > 0 && question.Choices.All(x =>
            x.CorrectAnswer != null ? x.SavedAnswer == x.CorrectAnswer : x.Checked == x.HasCorrectAnswer);

    private static void LockQuestion(Question question)
    {
        question.ReadOnly = true;
        question.HasCorrectAnswer = IsQuestionCorrect(question);
        foreach (var choice in question.Choices)
        {
            choice.ReadOnly = true;
            choice.IsFinalized = true;
        }
    }

    private void ShowQuestionFeedback(Question question)
    {
        var correct = question.HasCorrectAnswer;
        var showCorrectAnswer = ReviewMode ||
                                (!correct && !question.HasAttemptsRemaining && question.QuestionShowCorrectAnswerOnFinalAttempt);
        foreach (var choice in question.Choices)
        {
            choice.HasAttemptsRemaining = question.HasAttemptsRemaining;
            choice.ShowCorrectAnswer(true, showCorrectAnswer);
        }

        QuestionFeedback = correct
            ? question.QuestionCorrectFeedback
            : question.HasAttemptsRemaining || string.IsNullOrEmpty(question.QuestionFinalAttemptIncorrectFeedback)
                ? question.QuestionIncorrectFeedback
                : question.QuestionFinalAttemptIncorrectFeedback;
        FeedbackColor = correct ? QuestionnaireColors.Success : QuestionnaireColors.Danger;
        ShowFeedback = !string.IsNullOrEmpty(QuestionFeedback);
    }

    [RelayCommand]
    private async Task Submit()
    {
        var question = CurrentQuestion;
        if (question == null || question.ReadOnly || ReviewMode)
            return;

        if (!await CheckAndPromptForCompleteness())
            return;

        await SubmitQuestionAsync(question);
    }

    private async Task SubmitQuestionAsync(Question question)
    {
        if (!question.PreferQuestionnaireTimer)
            question.Timer?.Stop();

        question.CurrentNumOfAttempts++;
        LockQuestion(question);
        if (question == CurrentQuestion)
            ShowQuestionFeedback(question);

        await SaveStateAsync();
        RefreshState();
    }

    [RelayCommand]
    private void TryAgain()
    {
        var question = CurrentQuestion;
        if (question == null || !question.HasAttemptsRemaining)
            return;

        question.ReadOnly = false;
        foreach (var choice in question.Choices)
        {
            choice.IsFinalized = false;
            choice.ReadOnly = false;
            choice.ResetStyles();
            choice.Reset();
        }

        ShowFeedback = false;
        RefreshState();
    }

    [RelayCommand]
    private void ViewQuestionImage()
    {
        if (string.IsNullOrWhiteSpace(CurrentQuestion?.QuestionImage))
            return;

        _navigationService.ImagePageNavigationHandler(QuestionImagePath(CurrentQuestion),
            new NavigationParameter { ContentPageTitle = "Question Image", ModalPage = true });
    }

    /// <summary>
    /// Returns true when the user may leave or submit the question. Only an editable, unanswered
    /// question asks, and "No" returns false.
    /// </summary>
    private async Task<bool> CheckAndPromptForCompleteness()
    {
        var question = CurrentQuestion;
        if (question == null || ReviewMode || question.ReadOnly || question.IsAnswered)
            return true;

        return await _alertService.DisplayAlert("Question Incomplete",
            "The question is incomplete. Would you like to continue?", "Yes", "No");
    }

    [RelayCommand]
    private async Task Navigate(NavigationDirection direction)
    {
        if (direction != NavigationDirection.Finish && !await CheckAndPromptForCompleteness())
            return;

        switch (direction)
        {
            case NavigationDirection.Backward when IsBackEnabled:
                CurrentQuestionNumber--;
                break;
            case NavigationDirection.Forward when IsForwardEnabled:
                CurrentQuestionNumber++;
                break;
            case NavigationDirection.Finish:
                if (ReviewMode)
                {
                    await Exit();
                    return;
                }

                if (Attempt?.Questionnaire?.QuestionnaireEnableAttemptReview == true &&
                    QuestionnaireQuestionsPage.Instance != null)
                {
                    await QuestionnaireQuestionsPage.Instance.Navigation.PushAsync(
                        new QuestionnaireAttemptReviewPage(Attempt));
                    return;
                }

                await FinishAttemptAsync();
                break;
        }
    }

    /// <summary>
    /// Grades every question, records the score and closes the questions. An attempt with
    /// unanswered questions asks first unless the timer ran out.
    /// </summary>
    public async Task FinishAttemptAsync(bool prompt = true)
    {
        if (Attempt == null || _finishing)
            return;

        if (prompt && Attempt.Questions.Any(x => !x.IsAnswered && !x.ReadOnly) &&
            !await _alertService.DisplayAlert("Assessment Incomplete",
                "You still have unanswered questions in the assessment. Would you like to continue?", "Yes", "No"))
            return;

        _finishing = true;
        try
        {
            StopTimer();

            foreach (var question in Attempt.Questions)
                LockQuestion(question);

            var total = Attempt.Questions.Length;
            var correct = Attempt.Questions.Count(x => x.HasCorrectAnswer);
            var score = total > 0 ? (int)Math.Round(correct * 100.0 / total) : 0;

            Attempt.State.InProgress = false;
            Attempt.State.IsComplete = true;
            await _questionnaireAttemptStateService.Save(Attempt, false);

            var link = Attempt.LinkId == Guid.Empty ? null : await _linkService.GetLinkAsync(Attempt.LinkId);
            await _questionnaireAttemptService.GradeAndProcess(Attempt.QuestionnaireId,
                Attempt.QuestionnaireAttemptId, score, link?.LinkParentId ?? Guid.Empty);

            await _navigationService.CloseModal();
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }

    /// <summary>
    /// Leaves the questions. A review just closes; an attempt in progress asks to confirm and
    /// then whether to keep it to resume later.
    /// </summary>
    [RelayCommand]
    private async Task Exit()
    {
        if (ReviewMode || Attempt == null || _finishing)
        {
            await _navigationService.CloseModal();
            return;
        }

        if (!await _alertService.DisplayAlert("Exit", "Are you sure you want to exit?", "Yes", "No"))
            return;

        _timer?.Pause();
        var saveAttempt = _appSettingsService.QuestionnaireHideAttemptSaveAlert ||
                          await _alertService.DisplayAlert("Save Attempt",
                              "Would you like to save this attempt to resume later?", "Yes", "No");

        if (saveAttempt)
            await SaveStateAsync();
        else
            await _questionnaireAttemptStateService.DeleteAttemptByAttempt(Attempt.QuestionnaireAttemptId);

        await _navigationService.CloseModal();
    }

    private async Task SaveStateAsync()
    {
        if (Attempt == null || ReviewMode)
            return;

        try
        {
            Attempt.State.TimeSaved = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            await _questionnaireAttemptStateService.Save(Attempt);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }

    /// <summary>
    /// Runs the questionnaire's countdown when it has one, otherwise the question's own. The timer
    /// is kept on the question (or questionnaire), so its remaining time carries over between
    /// visits.
    /// </summary>
    private void StartTimer(Question question)
    {
        var seconds = question.PreferQuestionnaireTimer
            ? Attempt.Questionnaire.QuestionnaireTimeToAnswer
            : question.QuestionTimeToAnswer;

        if (ReviewMode || seconds <= 0 || (question.ReadOnly && !question.PreferQuestionnaireTimer))
        {
            if (_timer != null && !question.PreferQuestionnaireTimer)
                _timer.Pause();
            TimerIsVisible = false;
            return;
        }

        var timer = question.Timer ?? new Timer(seconds * 1000);
        question.Timer = timer;
        if (_timer != timer)
        {
            if (_timer != null)
            {
                _timer.Pause();
                _timer.OnTimerEnd -= OnTimerEnd;
                _timer.OnTimerUpdate -= OnTimerUpdate;
            }

            _timer = timer;
            _timer.OnTimerEnd += OnTimerEnd;
            _timer.OnTimerUpdate += OnTimerUpdate;
        }

        TimeRemainingDisplayText = timer.TimeRemainingDisplay;
        TimerIsVisible = true;
        timer.Resume();
    }

    private void StopTimer()
    {
        if (_timer == null)
            return;

        _timer.OnTimerEnd -= OnTimerEnd;
        _timer.OnTimerUpdate -= OnTimerUpdate;
        _timer.Stop();
        _timer = null;
        TimerIsVisible = false;
    }

    private void OnTimerUpdate(object sender, Welrodex.Models.Generic.TimerUpdateEventArgs eventArgs)
    {
        TimeRemainingDisplayText = eventArgs.TimeRemainingDisplay;
    }

    /// <summary>
    /// The questionnaire's time running out ends the attempt as it stands; a question's time
    /// running out submits that question as it stands.
    /// </summary>
    private async void OnTimerEnd(object sender, EventArgs eventArgs)
    {
        try
        {
            var question = CurrentQuestion;
            if (question == null)
                return;

            if (question.PreferQuestionnaireTimer)
            {
                await _alertService.DisplayAlert("Time's Up", "The time allowed for this assessment has been exceeded.", "OK");
                await FinishAttemptAsync(false);
                return;
            }

            TimerIsVisible = false;
            if (!question.ReadOnly)
                await SubmitQuestionAsync(question);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }
}
