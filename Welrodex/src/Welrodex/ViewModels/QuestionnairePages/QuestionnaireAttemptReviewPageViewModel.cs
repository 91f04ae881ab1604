/*
 * Lists the questions of an attempt before it is submitted, grouped by question category and
 * filtered by the page's picker to all, answered or unanswered questions, adapted from the older
 * version's QuestionnaireAttemptReviewPage. The chosen filter index is static, so a return to the
 * page reapplies it, and each appearance rebuilds the list, so answers changed meanwhile move
 * between filters. Tapping a question goes back to it in the questions page; Submit asks when the
 * attempt is incomplete and then finishes it.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Welrodex.Interfaces.Generic;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Generic;
using Welrodex.Navigation;
using Welrodex.Pages.QuestionnairePages;

namespace Welrodex.ViewModels.QuestionnairePages;

public partial class QuestionnaireAttemptReviewPageViewModel : ViewModelBase
{
    private readonly IAlertService _alertService;
    private readonly INavigationService _navigationService;

    /// <summary>
    /// Shared by every instance of the page, and used as an index into the picker's items.
    /// </summary>
    public static int SelectedFilterIndex { get; set; }

    public CollectionView QuestionCollectionView { get; set; }

    public Picker FilterPicker { get; set; }

    [ObservableProperty] private QuestionnaireAttempt _attempt;
    [ObservableProperty] private Questionnaire _questionnaire;
    [ObservableProperty] private ObservableCollection<QuestionCategoryGroup> _questionListSource = new();

    public QuestionnaireAttemptReviewPageViewModel(IAlertService alertService, INavigationService navigationService)
    {
        _alertService = alertService;
        _navigationService = navigationService;
    }

    [RelayCommand]
    private void Appearing()
    {
        if (QuestionCollectionView != null)
            QuestionCollectionView.IsGrouped = true;

        if (FilterPicker != null && FilterPicker.SelectedIndex != SelectedFilterIndex)
            FilterPicker.SelectedIndex = SelectedFilterIndex;
        else
            SetListData();
    }

    public void SelectedIndexChanged(object sender)
    {
        if (sender is Picker picker)
            SelectedFilterIndex = Math.Max(picker.SelectedIndex, 0);

        SetListData();
    }

    /// <summary>
    /// "Answered" keeps answered questions, "Unanswered" the others, and anything else shows all.
    /// Each question category becomes one group, in the order the questions come in the attempt.
    /// </summary>
    private void SetListData()
    {
        if (Attempt == null)
            return;

        IEnumerable<Question> questions = Attempt.Questions;
        switch (FilterPicker?.SelectedItem?.ToString()?.ToLower())
        {
            case "answered":
                questions = questions.Where(x => x.IsAnswered);
                break;
            case "unanswered":
                questions = questions.Where(x => !x.IsAnswered);
                break;
        }

        QuestionListSource = new ObservableCollection<QuestionCategoryGroup>(questions
            .GroupBy(x => x.QuestionCategoryName)
            .Select(x => new QuestionCategoryGroup(x.Key, x)));
    }

    public async void QuestionListItemSelected(object sender)
    {
        if (sender is not CollectionView collectionView || collectionView.SelectedItem is not Question question)
            return;

        collectionView.SelectedItem = null;
        var index = Array.IndexOf(Attempt.Questions, question);
        if (index < 0)
            return;

        // Back to the questions page underneath, now showing the tapped question.
        if (QuestionnaireQuestionsPage.Instance?.BindingContext is QuestionnaireQuestionsPageViewModel questionsViewModel &&
            questionsViewModel.Attempt == Attempt)
        {
            questionsViewModel.CurrentQuestionNumber = index;
            await collectionView.Navigation.PopAsync();
            return;
        }

        _navigationService.QuestionnaireAttemptNavigationHandler(Attempt, index);
    }

    [RelayCommand]
    private async Task SubmitAttempt()
    {
        if (Attempt == null)
            return;

        if (Attempt.Questions.Any(x => !x.IsAnswered && !x.ReadOnly) &&
            !await _alertService.DisplayAlert("Assessment Incomplete",
                "You still have unanswered questions in the assessment. Would you like to continue?", "Yes", "No"))
            return;

        if (QuestionnaireQuestionsPage.Instance?.BindingContext is QuestionnaireQuestionsPageViewModel questionsViewModel)
            await questionsViewModel.FinishAttemptAsync(false);
    }

    [RelayCommand]
    private async Task Exit()
    {
        if (QuestionCollectionView?.Navigation != null && QuestionCollectionView.Navigation.NavigationStack.Count > 1)
        {
            await QuestionCollectionView.Navigation.PopAsync();
            return;
        }

        await _navigationService.CloseModal();
    }
}
