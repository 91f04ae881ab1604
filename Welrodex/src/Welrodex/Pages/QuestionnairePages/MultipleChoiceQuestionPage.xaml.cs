using Welrodex.Constants;
using Welrodex.Controls;
using Welrodex.Helpers;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Navigation;
using Welrodex.Services;
using Welrodex.Utilities;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Platform;
using Newtonsoft.Json;


namespace Welrodex.Pages.QuestionnairePages;

/// <summary>
/// A Page to present a Questionnaires Multiple Choice Question in.
/// </summary>
public partial class MultipleChoiceQuestionPage : QuestionPage
{
    #region Constructor(s)
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="question"></param>
    public MultipleChoiceQuestionPage(Question question, NavigationParameter? parameters = null) : base(question, parameters: parameters)
    {
        InitializeComponent();

        // Build the Multiple Choice Options
        this.BuildOptions(question);
    }
    #endregion
    
    #region Properties
    public override bool IsAnswered => ChoiceViews.Any(x => x.IsAnswered);
    #endregion
    
    #region Methods
    /// <summary>
    /// Initialize the Multiple Choice Options
    /// </summary>
    /// <param name="question"></param>
    private void BuildOptions(Question question)
    {
        List<CheckChoiceView> sortedListCheckChoiceViews = QuestionHelpers.BuildCheckChoiceViews(question);
        if (this.Question == null || sortedListCheckChoiceViews.Count == 0)
        {
            return;
        }
        
        this.ChoiceViews.Clear();
        this.ChoiceViews.AddRange(sortedListCheckChoiceViews);
        
        // Randomize
        if ((this.Attempt is { Questionnaire.RandomizeAnswers: true } && !this.Question.PreventRandomization)
            || (this.Attempt == null && !this.Question.PreventRandomization))
        {
            this.ChoiceViews = ShuffleUtility.Shuffle(this.ChoiceViews);
        }
        
        // Wire Up all Views
        this.WireAndPlaceViews();
    }

    public override void WireAndPlaceViews()
    {
        base.WireAndPlaceViews();
        
        // Wire Correct/Incorrect Answer Events
        foreach (var choiceView in this.ChoiceViews.Select(x => x as CheckChoiceView))
        {
            if (choiceView == null)
            {
                continue;
            }
            
            choiceView.OnToggle += this.OnToggleOption;
            choiceView.OnCorrectAnswer += this.OnCorrectChoiceAnswered;
            choiceView.OnInCorrectAnswer += this.OnInCorrectChoiceAnswered;
        }
    }

    protected virtual void OnToggleOption(object sender, ChoiceCheckEventArgs eventArgs) {}

    /// <summary>
    /// Once the user has submitted a correct answer.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private async void OnCorrectChoiceAnswered(object sender, EventArgs eventArgs)
    {
        try
        {
            // If there are any correct answers which aren't checked, treat this as an incorrect answer.
            if (this.ChoiceViews.Any(x => !((CheckChoiceView)x).IsAnswered && ((CheckChoiceView)x).HasCorrectAnswer))
            {
                this.OnInCorrectChoiceAnswered(sender, eventArgs);
                return;
            }
            
            await this.FinalizeQuestionCompletion();
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex);
            await this.DisplayAlert("Error", "Your answer could not be saved.", "OK");
        }
    }

    /// <summary>
    /// Once the user has submitted an incorrect answer.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private async void OnInCorrectChoiceAnswered(object sender, EventArgs eventArgs)
    {
        try
        {
            await this.FinalizeQuestionCompletion();
            
            /*
             * For Multiple Choice, we should now check the correct answers for the user
             */
            foreach (var choiceView in this.ChoiceViews.Select(x => x as CheckChoiceView))
            {
                if (choiceView == sender 
                    || choiceView == null 
                    || this.Question == null
                    || (this.Question.HasAttemptsRemaining || this.Question.QuestionReviewLinkId != Guid.Empty)
                    || choiceView is not { IsAnswered: false, HasCorrectAnswer: true })
                {
                    continue;
                }

                choiceView.Checked = true;
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex);
            await this.DisplayAlert("Error", "Your answer could not be saved.", "OK");
        }
    }
    #endregion
}
