/*
 * Shows the questions of a questionnaire attempt. The constructor copies the attempt, the starting
 * question number and the review flag into a view model from the app's service provider, and binds
 * the page to it. The page's appearing and disappearing events are passed on to that view model's
 * commands.
 */
using Welrodex.DataTemplates;
using Welrodex.Models.Navigation;
using Welrodex.Selectors;
using Welrodex.Templates;
using Welrodex.ViewModels.QuestionnairePages;
using Microsoft.Extensions.DependencyInjection;
using ContentPage = Microsoft.Maui.Controls.ContentPage;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Pages.QuestionnairePages;

#pragma warning disable CS8618
public partial class QuestionnaireQuestionsPage : ContentPage
{
    private Link OwnerLink { get; }
    /// <summary>
    /// Each new page overwrites this, so it points at the most recently built page.
    /// </summary>
    public static QuestionnaireQuestionsPage Instance { get; set; }
    private readonly QuestionnaireQuestionsPageViewModel _viewModel = App.ServiceProvider.GetRequiredService<QuestionnaireQuestionsPageViewModel>();

    public QuestionnaireQuestionsPage(QuestionnaireAttempt attempt = null, int currentQuestionNumber = 0, bool reviewMode = false, NavigationParameter parameters = null)
    {
        InitializeComponent();

        Instance = this;

        _viewModel.ReviewMode = reviewMode;
        _viewModel.Attempt = attempt;
        _viewModel.CurrentQuestionNumber = currentQuestionNumber;

        // Hides the navigation bar and the back button for this page.
        NavigationPage.SetHasNavigationBar(this, false);
        NavigationPage.SetHasBackButton(this, false);
        BindingContext = _viewModel;
    }

    protected override void OnAppearing()
    {
        // If the binding context has been replaced by another type, the command is skipped.
        if (BindingContext is not QuestionnaireQuestionsPageViewModel viewModel) return;
        viewModel.AppearingCommand.Execute(null);
    }

    protected override void OnDisappearing()
    {
        if (BindingContext is not QuestionnaireQuestionsPageViewModel viewModel) return;
        viewModel.DisappearingCommand.Execute(null);
    }

    private async void QuestionNumberPicker_OnSelectedIndexChanged(object sender, EventArgs eventArgs)
    {
        if (sender is not Picker picker) return;
        picker.IsEnabled = false;
        // Disables the picker for 300 ms after each change, which blocks rapid repeat selections
        // during that time.
        await Task.Delay(300);
        picker.IsEnabled = true;
    }
}
#pragma warning restore CS8618
