/*
 * Picks the question to show at a given position of a questionnaire. It loads the questionnaire by
 * id and throws if it does not exist. Sequential questionnaires take the question at the 1-based
 * position. Random ones keep drawing shuffled questions until one has an id that is not in
 * questionsSignature, the string of ids already asked. IsLastQuestion compares the position with
 * the total so callers know when to stop.
 */
using System;
using System.Linq;
using WELRODEX.Data.Lib;
using WELRODEX.Utilities;

namespace WELRODEX.Data.Models
{
    public class QuestionnaireQuestion
    {
        public Question question = null;
        public Questionnaire questionnaire = null;
        public int questionPosition = 0;
        public int totalQuestions = 0;
	    public string questionsSignature;

        public QuestionnaireQuestion(Guid gdQuestionnaireId, int questionPosition, int totalQuestions, string questionsSignature)
        {
            this.questionPosition = questionPosition;
            this.totalQuestions = totalQuestions;
	        this.questionsSignature = questionsSignature;

            questionnaire = QuestionnaireLib.GetQuestionnaire(gdQuestionnaireId);

            if (questionnaire == null)
            {
				throw new Exception("the questionnaire id " + gdQuestionnaireId + " does not belong to any existing questionnaire.");
            }

            var existed = false;
            // In random mode this loops while the drawn id already appears in the signature. Once
            // every question's id is in it, the loop breaks and accepts a repeat instead of
            // spinning forever.
            do {
	            if (questionnaire.RandomQuestions)
	            {
			        var availableQuestions = WelrodexShared.Shuffle(questionnaire.Questions);
			        question = availableQuestions[0];
			        if (questionnaire.Questions.All(q => questionsSignature.IndexOf(q.QuestionId.ToString()) >= 0))
				        break;
		        }
				else
				{
	                try
	                {
                    	// The position is 1-based, so position 3 reads index 2; an out-of-range
                    	// position leaves question null.
                    	question = questionnaire.Questions[questionPosition - 1];
	                }
	                catch (Exception)
	                {
		                question = null;
	                }
					// Sequential mode never retries, so it leaves the loop before the repeat
					// check.
					break;
				}

	            if (question == null)
					throw new Exception("the questionnaire of id " + gdQuestionnaireId + " does not have any valid questions.");

	            var currentQuestionsSignature = questionsSignature;
	            var currentQuestionId = question.QuestionId;

                existed = currentQuestionsSignature.IndexOf(currentQuestionId.ToString()) >= 0;
            } while (existed);
        }

        public bool IsLastQuestion
        {
            // With 10 total questions, position 10 or more reports true.
            get { return questionPosition >= totalQuestions; }
        }
    }
}
