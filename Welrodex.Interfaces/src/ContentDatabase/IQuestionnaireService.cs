using Welrodex.Models.ContentDatabase;
using Welrodex.Models.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IQuestionnaireService
    {
        Questionnaire GetQuestionnaire(Guid target);
        Task<Questionnaire> GetQuestionnaireAsync(Guid target);

        /// <summary>
        /// Gets the questionnaire associated with a particular QuestionnaireAttempt.
        /// </summary>
        /// <remarks>This method cannot be used within a background task.</remarks>
        /// <param name="attempt">The QuestionnaireAttempt corresponding to the Questionnaire.</param>
        /// <returns>The Questionnaire corresponding to the provided QuestionnaireAttempt, or null if one does not exist.</returns>
        Task<Questionnaire> GetQuestionnaireForAttemptAsync(QuestionnaireAttempt attempt);

        Task<Questionnaire> GetQuestionnaireByNameAsync(string name);
        Task<int> GetQuestionCountAsync(Guid questionnaireId);
        Task<List<Questionnaire>> GetAllQuestionnairesAsync();
        Task<IEnumerable<Question>> GetQuestionsByQuestionnaireIdAsync(Guid questionnaireId);
        Task<bool> AddUpdateQuestionnaireAsync(Questionnaire questionnaire);

        /// <summary>
        /// Attempts to make all ongoing question attempts for a given Questionnaire 'die' (removes from database).
        /// </summary>
        /// <param name="targetQuestionnaire">The Questionnaire to target</param>
        /// <returns></returns>
        Task KillAllAttempts(Guid targetQuestionnaire);

        /// <summary>
        /// Gets the state of a questionnaire
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        Task<QuestionnaireState> GetQuestionnaireStateAsync(Questionnaire target);


        /// <summary>
        /// Returns the number of attempts remaining a give Questionniare can have based
        /// on either the UnlimitedAttempts field is set to true or NumAttempts has remaining attempts left
        /// 
        /// if Questionnaire.UnlimitedAttempts is true - will return Int.MaxValue
        /// if Questionnaire.NumAttempts is > than attempts taken, then it returns the number of attempts remaining
        /// if neither, then NumAttempts - AttemptsTaken is less than zero, you are given zero attempts remaining
        /// </summary>
        /// <param name="questionnaire"></param>
        /// <returns></returns>
        Task<int> GetNumberOfAttemptsRemainingAsync(Questionnaire questionnaire);
    }
}
