/*
 * Runs a questionnaire's welcome and results screen, adapted from the older version's
 * QuestionnaireWelcomePage. The instructions show in the web view when the questionnaire names an
 * instructions page, otherwise in the page's own begin panel. BeginOrResumeAttempt offers to resume
 * the last saved attempt or starts a new one, saves its state and opens the questions modally.
 * When the page appears again after the attempt has been finished, the results are shown: score,
 * pass or fail, and the follow-up actions of a learning course (review, continue, completion,
 * retry of missed questions, restart, back to the course menu). Running out of allowed failed
 * attempts resets the course progress.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Controls.ContentWebView;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Generic;
using Welrodex.Models.Navigation;
using Welrodex.Navigation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Page = Microsoft.Maui.Controls.Page;

namespace Welrodex.ViewModels.QuestionnairePages;

public partial class QuestionnairePageViewModel : ViewModelBase
{
    private readonly IAlertService _alertService = App.ServiceProvider.GetRequiredService<IAlertService>();
    private readonly IAppSettingsService _appSettingsService = App.ServiceProvider.GetRequiredService<IAppSettingsService>();
    private readonly IContentWebViewClientHandler _contentWebViewClientHandler = App.ServiceProvider.GetRequiredService<IContentWebViewClientHandler>();
    private readonly ICourseCompletionInfoService _courseCompletionInfoService = App.ServiceProvider.GetRequiredService<ICourseCompletionInfoService>();
    private readonly IFileAccessService _fileAccessService = App.ServiceProvider.GetRequiredService<IFileAccessService>();
    private readonly ILearningCourseNavigationService _learningCourseNavigationService = App.ServiceProvider.GetRequiredService<ILearningCourseNavigationService>();
    private readonly ILogger<QuestionnairePageViewModel> _logger = App.ServiceProvider.GetRequiredService<ILogger<QuestionnairePageViewModel>>();
    private readonly INavigationService _navigationService = App.ServiceProvider.GetRequiredService<INavigationService>();
    private readonly IQuestionnaireAttemptService _questionnaireAttemptService = App.ServiceProvider.GetRequiredService<IQuestionnaireAttemptService>();
    private readonly IQuestionnaireAttemptStateService _questionnaireAttemptStateService = App.ServiceProvider.GetRequiredService<IQuestionnaireAttemptStateService>();
    private readonly IQuestionnaireScoreService _questionnaireScoreService = App.ServiceProvider.GetRequiredService<IQuestionnaireScoreService>();
    private readonly IQuestionnaireService _questionnaireService = App.ServiceProvider.GetRequiredService<IQuestionnaireService>();
    private readonly IQuestionService _questionService = App.ServiceProvider.GetRequiredService<IQuestionService>();
    private readonly IShareService _shareService = App.ServiceProvider.GetRequiredService<IShareService>();
    private readonly IViewedContentService _viewedContentService = App.ServiceProvider.GetRequiredService<IViewedContentService>();

    /// <summary>
    /// Set on the first Appearing, so the instructions are resolved once per page.
    /// </summary>
    private bool _initialized;

    /// <summary>
    /// Set while an attempt is being started, so a second begin request is ignored.
    /// </summary>
    private bool _attemptStarting;

    [ObservableProperty] private Questionnaire _currentQuestionnaire;
    [ObservableProperty] private Link _currentLink;
    [ObservableProperty] private QuestionnaireAttempt _attempt;

    [ObservableProperty] private bool _showXamlInstructions;
    [ObservableProperty] private bool _allowSetNumberQuestions;
    [ObservableProperty] private int _maxQuestions;
    [ObservableProperty] private WebViewSource _webViewSource;

    [ObservableProperty] private bool _showResults;
    [ObservableProperty] private bool _isLearningCourse;
    [ObservableProperty] private string _percentCorrect;
    [ObservableProperty] private string _questionsCorrectLabel;
    [ObservableProperty] private string _passingGradeLabel;
    [ObservableProperty] private bool _passSummaryLabelsVisible;
    [ObservableProperty] private bool _continueButtonVisible;
    [ObservableProperty] private bool _completionButtonVisible;
    [ObservableProperty] private bool _retryMissedQuestionsButtonVisible;
    [ObservableProperty] private bool _restartExamButtonVisible;
    [ObservableProperty] private string _exitToCourseMenuText = "Exit to Course Menu";

    /// <summary>
    /// Gives the base view model the page and its navigation parameters, so UpdateNavigationState
    /// puts the course's Previous and Next items on this page's toolbar once the owner link is known.
    /// </summary>
    public void AddNavButtons(Page page, NavigationParameter parameters)
    {
        CurrentPage = page;
        NavigationParameters = parameters;
        UpdateNavigationState();
    }

    /// <summary>
    /// Both directions need the owner link; the course navigation service itself reports when
    /// there is nothing before or after it.
    /// </summary>
    public override void UpdateNavigationState()
    {
        CanGoBack = OwnerLink != null;
        CanGoForward = OwnerLink != null;
        base.UpdateNavigationState();
    }

    [RelayCommand]
    private async Task Appearing()
    {
        try
        {
            if (!_initialized && CurrentQuestionnaire != null)
            {
                _initialized = true;
                IsLearningCourse = _appSettingsService.AppType == ApplicationSetting.ApplicationType.LearningCourse;
                AllowSetNumberQuestions = string.Equals(CurrentQuestionnaire.QuestionnaireAllowSetNumberQuestions,
                    "true", StringComparison.InvariantCultureIgnoreCase);

                var questionCount = await _questionnaireService.GetQuestionCountAsync(CurrentQuestionnaire.QuestionnaireId);
                MaxQuestions = CurrentQuestionnaire.QuestionnaireMaxQuestions > 0
                    ? Math.Min(questionCount, CurrentQuestionnaire.QuestionnaireMaxQuestions)
                    : questionCount;

                // The web view shows the questionnaire's own instructions page when it exists;
                // otherwise the page's begin panel stands in for it.
                var instructions = CurrentQuestionnaire.QuestionnaireInstructionsLocation;
                var instructionsPath = string.IsNullOrWhiteSpace(instructions)
                    ? null
                    : _fileAccessService.CombinePaths(_fileAccessService.GetCurrentConfigAssetsLocation(),
                        instructions.Split('?', '#')[0].Trim('/'));
                ShowXamlInstructions = instructionsPath == null || !_fileAccessService.FileExists(instructionsPath);
                if (!ShowXamlInstructions)
                {
                    WebViewSource = "file://" + _fileAccessService.CombinePaths(
                        _fileAccessService.GetCurrentConfigAssetsLocation(), instructions.Trim('/'));
                }
            }

            // The questions are shown modally; when that modal closes on a finished attempt, this
            // page appears again and shows the results.
            if (Attempt != null && Attempt.State.IsComplete && !Attempt.State.InProgress)
            {
                await ShowAttemptResults();
            }
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }

    public async Task Navigating(WebNavigatingEventArgs eventArgs, QuestionnaireWebView webView)
    {
        // Web and script addresses never load inside the questionnaire; web pages open in the
        // browser and everything else goes to the client handler.
        if (eventArgs.Url.StartsWith("http", StringComparison.CurrentCulture) ||
            eventArgs.Url.StartsWith("javascript", StringComparison.CurrentCulture))
        {
            eventArgs.Cancel = true;
        }

        try
        {
            if (eventArgs.Url.StartsWith("http", StringComparison.CurrentCulture))
            {
                await _shareService.LaunchBrowser(eventArgs.Url);
                return;
            }

            eventArgs.Cancel = await _contentWebViewClientHandler.InterceptClientRequest(eventArgs.Url, OwnerLink);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }

    /// <summary>
    /// Offers to resume the last attempt saved in progress; otherwise (or when declined) starts a
    /// new attempt of the requested number of questions (-1 for the questionnaire's maximum).
    /// </summary>
    public async Task BeginOrResumeAttempt(int requestedQuestionCount = -1)
    {
        if (CurrentQuestionnaire == null || _attemptStarting)
        {
            return;
        }

        _attemptStarting = true;
        try
        {
            var questionnaireId = CurrentQuestionnaire.QuestionnaireId;
            var lastState = await _questionnaireAttemptStateService.GetLastStateInProgress(questionnaireId);
            if (lastState != null && !string.IsNullOrEmpty(lastState.Json))
            {
                if (await _alertService.DisplayAlert("Resume Attempt",
                        "Would you like to resume your saved attempt?", "Yes", "No"))
                {
                    var savedAttempt = JsonConvert.DeserializeObject<QuestionnaireAttempt>(lastState.Json,
                        new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
                    if (savedAttempt != null)
                    {
                        await _questionnaireAttemptService.RebuildReferencesAsync(savedAttempt);
                        savedAttempt.QuestionnaireId = questionnaireId;
                        savedAttempt.State.InProgress = true;
                        savedAttempt.State.IsComplete = false;
                        Attempt = savedAttempt;
                        ShowResults = false;

                        var index = savedAttempt.LastViewedQuestion == null
                            ? 0
                            : Array.IndexOf(savedAttempt.Questions, savedAttempt.LastViewedQuestion);
                        _navigationService.QuestionnaireAttemptNavigationHandler(savedAttempt, Math.Max(index, 0));
                        return;
                    }
                }

                await _questionnaireService.KillAllAttempts(questionnaireId);
            }

            // A fresh copy of the questionnaire gives the new attempt unanswered questions.
            var questionnaire = await _questionnaireService.GetQuestionnaireAsync(questionnaireId) ?? CurrentQuestionnaire;
            var attempt = await _questionnaireAttemptService.InitializeAttempt(
                new QuestionnaireAttempt(questionnaire, requestedQuestionCount)
                {
                    QuestionnaireId = questionnaireId,
                    LinkId = CurrentLink?.LinkId ?? Guid.Empty
                });

            if (attempt == null || attempt.Questions.Length == 0)
            {
                await _alertService.DisplayAlert("No Questions", "We found no questions for this assessment.", "OK");
                return;
            }

            await StartAttemptAsync(attempt);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
        finally
        {
            _attemptStarting = false;
        }
    }

    /// <summary>
    /// Stores the attempt's state as in progress, so it can be resumed, and opens its questions.
    /// </summary>
    private async Task StartAttemptAsync(QuestionnaireAttempt attempt)
    {
        attempt.State.QuestionnaireId = attempt.QuestionnaireId;
        attempt.State.QuestionnaireName = attempt.Questionnaire?.QuestionnaireName;
        attempt.State.InProgress = true;
        attempt.State.IsComplete = false;
        attempt.State.TimeSaved = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        await _questionnaireAttemptStateService.AddUpdateQuestionnaireAttemptStateAsync(attempt.State);
        await _questionnaireAttemptStateService.Save(attempt);

        Attempt = attempt;
        ShowResults = false;
        _navigationService.QuestionnaireAttemptNavigationHandler(attempt);
    }

    private async Task ShowAttemptResults()
    {
        var total = Attempt.Questions.Length;
        var correct = Attempt.Questions.Count(x => x.HasCorrectAnswer);
        var score = total > 0 ? (int)Math.Round(correct * 100.0 / total) : 0;
        var passed = score >= CurrentQuestionnaire.QuestionnairePassingScore;

        PercentCorrect = $"{score}%";
        QuestionsCorrectLabel = $"{correct} of {total} questions answered correctly";
        PassingGradeLabel = $"Passing grade: {CurrentQuestionnaire.QuestionnairePassingScore}%";
        PassSummaryLabelsVisible = passed;

        var attemptsRemaining = await _questionnaireService.GetNumberOfAttemptsRemainingAsync(CurrentQuestionnaire);
        ContinueButtonVisible = passed || CurrentQuestionnaire.QuestionnaireIsPreTest;
        CompletionButtonVisible = passed && _appSettingsService.EnableCourseCompletion &&
                                  await _courseCompletionInfoService.CurrentRunningCourseIsComplete(_viewedContentService);
        RestartExamButtonVisible = !passed && attemptsRemaining != 0;
        RetryMissedQuestionsButtonVisible = !passed && attemptsRemaining != 0 &&
                                            Attempt.Questions.Any(x => !x.HasCorrectAnswer && x.NextPoolQuestionId != Guid.Empty);
        ShowResults = true;

        if (passed || CurrentQuestionnaire.QuestionnaireIsPreTest)
        {
            SetLastActiveContentAsViewedHandler(OwnerLink);
        }

        if (!passed && attemptsRemaining == 0)
        {
            await ResetAfterMaxFailedAttempts();
        }
    }

    /// <summary>
    /// All failed attempts are used up: the course progress, scores and saved attempts are cleared
    /// and the course starts over from its welcome page.
    /// </summary>
    private async Task ResetAfterMaxFailedAttempts()
    {
        await _alertService.DisplayAlert("Max attempts",
            "The max number of failed assessment attempts have been exceeded. This module will reset now.", "OK");

        await _viewedContentService.ClearAllAsync();
        await _questionnaireScoreService.DeleteAllAsync();
        await _questionnaireAttemptStateService.DeleteAllAsync();
        await _courseCompletionInfoService.DeleteAllAsync();

        _navigationService.WelcomePageNavigationHandler();
    }

    [RelayCommand]
    private void ReviewQuestionnaire()
    {
        if (Attempt == null)
            return;

        _navigationService.QuestionnaireAttemptNavigationHandler(Attempt, 0, true);
    }

    [RelayCommand]
    private async Task ContinueToCourse()
    {
        await _learningCourseNavigationService.Forward(OwnerLink);
    }

    [RelayCommand]
    private async Task ExitToCourseCompletion()
    {
        await _navigationService.CompletionPageNavigationHandler();
    }

    /// <summary>
    /// Starts an attempt of the questions that follow the missed ones in their question pools; a
    /// missed question without a next pool question is left out.
    /// </summary>
    [RelayCommand]
    private async Task RetryMissedQuestions()
    {
        if (Attempt == null)
        {
            await BeginOrResumeAttempt();
            return;
        }

        try
        {
            var questionnaire = await _questionnaireService.GetQuestionnaireAsync(CurrentQuestionnaire.QuestionnaireId) ?? CurrentQuestionnaire;
            var retry = new QuestionnaireAttempt(questionnaire)
            {
                QuestionnaireId = questionnaire.QuestionnaireId,
                LinkId = Attempt.LinkId
            };

            var questions = new List<Question>();
            foreach (var missed in Attempt.Questions.Where(x => !x.HasCorrectAnswer && x.NextPoolQuestionId != Guid.Empty))
            {
                var nextQuestion = await _questionService.GetQuestionAsync(missed.NextPoolQuestionId);
                if (nextQuestion == null)
                    continue;

                nextQuestion.Category = missed.Category;
                nextQuestion.CurrentAttempt = retry;
                questions.Add(nextQuestion);
            }

            if (questions.Count == 0)
            {
                await _alertService.DisplayAlert("No Questions", "We found no questions for this assessment.", "OK");
                return;
            }

            retry.Questions = questions.ToArray();
            retry.OriginalPool = questions.ToArray();
            await StartAttemptAsync(retry);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }

    [RelayCommand]
    private async Task RestartQuestionnaire()
    {
        Attempt = null;
        ShowResults = false;
        await _questionnaireService.KillAllAttempts(CurrentQuestionnaire.QuestionnaireId);
        await BeginOrResumeAttempt();
    }

    [RelayCommand]
    private void ExitToCourseMenu()
    {
        _navigationService.WelcomePageNavigationHandler();
    }
}
