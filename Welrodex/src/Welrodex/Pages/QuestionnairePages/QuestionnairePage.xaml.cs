/*
 * Shows one questionnaire in a web view and lets the user start or resume an attempt. The page
 * creates its own view model and gives it the questionnaire and owner link. It then loads the
 * owner link's context in the background to refresh the navigation state. On appearing, it
 * attaches a web view client handler and runs the appearing command. Web navigation events go to
 * the view model. The Begin button removes every existing attempt for the questionnaire before
 * starting a new one. It uses the slider count or, when setting the count is turned off, the
 * questionnaire's maximum.
 */
using Welrodex.Controls.ContentWebView;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Pages.Templates;
using Welrodex.ViewModels.QuestionnairePages;
using Microsoft.Extensions.DependencyInjection;

namespace Welrodex.Pages.QuestionnairePages;

public partial class QuestionnairePage : BackgroundImageBase
{
    private readonly QuestionnairePageViewModel _viewModel = new();
    /// <summary>
    /// Starts at 1, so Begin has a count even if the slider is never moved.
    /// </summary>
    private int RequestedQuestionCount { get; set; } = 1;
    
    #region Constructor
    public QuestionnairePage(Questionnaire questionnaire, NavigationParameter? parameters = null)
    {
        _viewModel.CurrentQuestionnaire = questionnaire;
        _viewModel.CurrentLink = parameters?.OwnerLink;
        
        InitializeComponent();

        BindingContext = _viewModel;
        Title = parameters?.ContentPageTitle ?? "QuestionModel";
        // Gives the web view a reference back to this page.
        QuestionnaireWebView.QuestionnairePage = this;
        
        // Set up any navigation buttons needed
        _viewModel.AddNavButtons(this, parameters);

        if (parameters?.OwnerLink == null)
        {
            return;
        }
        
        // This call is not awaited, so the constructor returns before OwnerLink is loaded.
        // UpdateNavigationState runs only after the lookup finishes.
        MainThread.InvokeOnMainThreadAsync(async () =>
        {
            var linkService = App.ServiceProvider.GetRequiredService<ILinkService>();
            var viewedContentService = App.ServiceProvider.GetRequiredService<IViewedContentService>();

            _viewModel.OwnerLink =
                await linkService.GetLinkContextByIdAsync(parameters.OwnerLink.LinkId, viewedContentService);

            _viewModel.UpdateNavigationState();
        });
    }
    #endregion
    
    #region OnAppearing
    protected override  void OnAppearing()
    {

        if (BindingContext is not QuestionnairePageViewModel viewModel)
        {
            return;
        }

        // A new handler is created on every appearance and attached to the web view.
        var wvch = new ContentWebViewClientHandler();
        wvch.AssignQuestionnaireWebview(QuestionnaireWebView);
        viewModel.AppearingCommand.Execute(null);
    }
    #endregion
    
    #region OnNavigatingFrom
    protected override void OnNavigatingFrom(NavigatingFromEventArgs args)
    {
        Console.WriteLine();

        base.OnNavigatingFrom(args);
    }

    #endregion
    
    #region OnNavigating

    private void OnNavigating(object sender, WebNavigatingEventArgs eventArgs)
    {
        if (BindingContext is not QuestionnairePageViewModel viewModel)
        {
            return;
        }
        
        // This call is not awaited, so the event handler returns before the view model has
        // finished handling the navigation.
        MainThread.InvokeOnMainThreadAsync(async () =>
        {
            await viewModel.Navigating(eventArgs, QuestionnaireWebView);

        });

    }
    #endregion
    
    #region BeginOrResumeAttempt
    /// <summary>
    /// This method intentionally does not execute from OnApearing. It requires direct code assistance.
    /// </summary>
    public async Task BeginOrResumeAttempt()
    {
        if (BindingContext is not QuestionnairePageViewModel viewModel)
        {
            return;
        }
        
        await viewModel.BeginOrResumeAttempt();
    } 
    #endregion
    
    #region QuestionNumberSliderValueChanged
    /// <summary>
    /// The slider's double is cast to int, which truncates: 7.8 becomes 7.
    /// </summary>
    private void QuestionNumberSliderValueChanged(object sender, ValueChangedEventArgs eventArgs)
    {
        // Change the count when the slider is moved
        RequestedQuestionCount = (int)eventArgs.NewValue;

        // Change the UI to represent the count (label above slider)
        NumQuestionsSelectionNumberLabel.Text = RequestedQuestionCount.ToString();
    }
    #endregion
    
    #region BeginButtonClicked
    private async void BeginButtonClicked(object sender, EventArgs eventArgs)
    {
        // Only the text "false", in any letter case, forces the questionnaire's maximum; null or
        // any other value keeps the slider count. Any exception is logged and shown in an alert
        // instead of escaping this async void handler.
        try
        {
            if (BindingContext is not QuestionnairePageViewModel viewModel)
            {
                return;
            }

            // Do not show the number of questions selection UI
            if (viewModel.CurrentQuestionnaire.QuestionnaireAllowSetNumberQuestions != null &&
                viewModel.CurrentQuestionnaire.QuestionnaireAllowSetNumberQuestions
                    .Equals("false", StringComparison.InvariantCultureIgnoreCase))
            {
                // Use the max questions value instead of the slider value
                RequestedQuestionCount = viewModel.CurrentQuestionnaire.QuestionnaireMaxQuestions;
            }

            // Kill any existing attempts
            var questionnaireService = App.ServiceProvider.GetRequiredService<IQuestionnaireService>();
            // Earlier attempts are removed first, so Begin starts over rather than resuming.
            await questionnaireService.KillAllAttempts(viewModel.CurrentQuestionnaire.QuestionnaireId);

            // Start new attempt
            await viewModel.BeginOrResumeAttempt(RequestedQuestionCount);
        }
        catch (Exception exception)
        {
            Console.WriteLine(exception);
            await DisplayAlert("Error", "Unable to start the questionnaire. Please try again.", "OK");
        }
        
    }
    
    #endregion
}
