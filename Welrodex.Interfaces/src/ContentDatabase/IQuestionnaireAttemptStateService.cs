using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IQuestionnaireAttemptStateService
    {
        Task AddUpdateQuestionnaireAttemptStateAsync(QuestionnaireAttemptState state);

        Task<QuestionnaireAttemptState> GetQuestionnaireAttemptStateByIdAsync(Guid questionnaireAttemptId);

        /// <summary>
        /// Retrieve all QuestionnaireAttemptStates by the given questionnaireId.
        /// </summary>
        /// <param name="questionnaireId">The id for the given Questionnaire for which you want to retrieve QuestionnaireAttemptStates</param>
        /// <param name="inProgress">If true, retrieve the incomplete QuestionnaireAttemptStates; If false, retrieve the complete QuestionnaireAttemptStates.</param>
        /// <returns></returns>
        Task<List<QuestionnaireAttemptState>> GetQuestionnaireAttemptStatesByQuestionnaireIdAsync(Guid questionnaireId, bool inProgress = true);
        
        Task<List<QuestionnaireAttemptState>> GetAllQuestionnaireAttemptStatesByQuestionnaireIdAsync(Guid questionnaireId);
        
        Task<QuestionnaireAttemptState> GetLastStateInProgress(Guid questionnaireId);

        Task<List<QuestionnaireAttemptState>> GetQuestionnaireAttemptStateAll();

        Task DeleteAllAsync();
        Task DeleteAttemptByAttempt(Guid attemptId);

        Task Save(QuestionnaireAttempt attempt, bool inProgress = true);
    }
}
