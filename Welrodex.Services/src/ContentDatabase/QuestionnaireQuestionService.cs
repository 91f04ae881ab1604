/*
 * Builds a QuestionnaireQuestion for one position in a questionnaire that it loads through the
 * questionnaire service. The question is either drawn at random or taken from the 1-based
 * position. A random draw is repeated until the chosen question's id no longer appears in
 * questionsSignature, so questions already listed there are skipped. A missing questionnaire, a
 * bad randomize flag or a null random pick ends in an exception.
 */
using System.Linq;
using Microsoft.Extensions.Logging;
using Welrodex.Interfaces;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Utilities;

namespace Welrodex.Services.ContentDatabase;

public class QuestionnaireQuestionService : IQuestionnaireQuestionService
{
    private IAppSettingsService _appSettingsService;
    private ILogger<QuestionnaireQuestionService> _logger;
    private IQuestionnaireService _questionnaireService;
    
    public QuestionnaireQuestionService(IAppSettingsService appSettingsService, ILogger<QuestionnaireQuestionService> logger, IQuestionnaireService questionnaireService)
    {
        this._appSettingsService = appSettingsService;
        this._logger = logger;
        this._questionnaireService = questionnaireService;
    }

    public void CreateQuestionnaireQuestion(Guid questionnaireId, int questionPosition, int totalQuestions,
        string questionsSignature)
    {
        //create start
        var newQuestionnaireQuestion = new QuestionnaireQuestion
        {
            QuestionPosition = questionPosition,
            TotalQuestions = totalQuestions,
            QuestionsSignature = questionsSignature,
            Questionnaire = this._questionnaireService.GetQuestionnaire(questionnaireId) 
        };

        if (newQuestionnaireQuestion.Questionnaire == null)
        {
            // An unknown questionnaire id stops creation before any question is chosen.
            throw new Exception($@"{questionnaireId} could not be found");
        }

        // Randomizing needs the string setting to parse as true; bool.Parse throws on any text
        // other than true or false.
        var randomizeQuestions =
            (newQuestionnaireQuestion.Questionnaire.QuestionnaireRandomizeQuestions != null && 
             bool.Parse(newQuestionnaireQuestion.Questionnaire.QuestionnaireRandomizeQuestions));

        // Each pass either draws a random question, or takes the positional one and breaks out.
        // The loop repeats only while the drawn question's id text is found in questionsSignature,
        // using a culture-sensitive substring match.
        do
        {
            // When the app setting to show all questions is on, questions are always taken by
            // position, even if the questionnaire asks for randomizing.
            if (randomizeQuestions && !this._appSettingsService.QuestionnaireShowAllQuestions)
            {
                // Each pass shuffles the list again and takes its first entry.
                var shuffledQuestions = ShuffleUtility.Shuffle(newQuestionnaireQuestion.Questionnaire.Questions);
                newQuestionnaireQuestion.Question = shuffledQuestions[0];
            }
            else
            {
                try
                {
                    // questionPosition is 1-based; for example, position 3 reads Questions[2].
                    newQuestionnaireQuestion.Question =
                        newQuestionnaireQuestion.Questionnaire.Questions[questionPosition - 1];
                }
                catch (Exception e)
                {
                    // An out-of-range position is logged and leaves Question null rather than
                    // throwing here.
                    this._logger.LogError("Exception: {message}", e.Message);
                    newQuestionnaireQuestion.Question = null;
                }

                // Leaves the loop at once, so the signature check and the null check below apply
                // only to random draws.
                break;
            }

            if (newQuestionnaireQuestion.Question == null)
            {
                throw new Exception(newQuestionnaireQuestion.Questionnaire.QuestionnaireName +
                                    " does not have any valid questions.");
            }
            
        } while (questionsSignature.Contains(newQuestionnaireQuestion.Question.QuestionId.ToString(), StringComparison.CurrentCulture));
    }
}
