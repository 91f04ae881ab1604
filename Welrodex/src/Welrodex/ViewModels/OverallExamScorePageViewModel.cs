/*
 * Lists the learner's best score of each questionnaire with their overall percentage, adapted from
 * the older version's LearningCourseOverallExamScorePage. Appearing reloads the scores; with none
 * recorded an empty message shows instead. Return goes back to the course's welcome page, and
 * Submit Completion, shown once the course is complete, opens the course completion tab.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Navigation;
using Microsoft.Extensions.Logging;

namespace Welrodex.ViewModels;

public partial class OverallExamScorePageViewModel : ViewModelBase
{
    private readonly IAppSettingsService _appSettingsService;
    private readonly ICourseCompletionInfoService _courseCompletionInfoService;
    private readonly ILogger<OverallExamScorePageViewModel> _logger;
    private readonly INavigationService _navigationService;
    private readonly IQuestionnaireScoreService _questionnaireScoreService;
    private readonly IViewedContentService _viewedContentService;

    [ObservableProperty] private ObservableCollection<QuestionnaireScore> _scores = new();
    [ObservableProperty] private string _overallScore;
    [ObservableProperty] private bool _emptyResultsIsVisible;
    [ObservableProperty] private bool _submitButtonIsVisible;
    [ObservableProperty] private string _returnButtonText = "Return";

    public OverallExamScorePageViewModel(
        IAppSettingsService appSettingsService,
        ICourseCompletionInfoService courseCompletionInfoService,
        ILogger<OverallExamScorePageViewModel> logger,
        INavigationService navigationService,
        IQuestionnaireScoreService questionnaireScoreService,
        IViewedContentService viewedContentService)
    {
        _appSettingsService = appSettingsService;
        _courseCompletionInfoService = courseCompletionInfoService;
        _logger = logger;
        _navigationService = navigationService;
        _questionnaireScoreService = questionnaireScoreService;
        _viewedContentService = viewedContentService;
    }

    [RelayCommand]
    private async Task Appearing()
    {
        try
        {
            var scores = await _questionnaireScoreService.GetAllHighestRecordedQuestionnaireScoresAsync() ?? new List<QuestionnaireScore>();
            Scores = new ObservableCollection<QuestionnaireScore>(scores);
            EmptyResultsIsVisible = Scores.Count == 0;

            // The cast truncates: an overall score of 87.9 shows as "87%".
            OverallScore = $"{(int)await _questionnaireScoreService.GetOverallExamsScore()}%";
            ReturnButtonText = string.IsNullOrEmpty(_appSettingsService.HelpPageTitle)
                ? "Return"
                : $"Return to {_appSettingsService.HelpPageTitle}";
            SubmitButtonIsVisible = _appSettingsService.EnableCourseCompletion &&
                                    await _courseCompletionInfoService.CurrentRunningCourseIsComplete(_viewedContentService);
        }
        catch (Exception ex)
        {
            _logger.LogError("Exception: {message}", ex.Message);
        }
    }

    [RelayCommand]
    private async Task Submit()
    {
        await _navigationService.CompletionPageNavigationHandler();
    }
}
