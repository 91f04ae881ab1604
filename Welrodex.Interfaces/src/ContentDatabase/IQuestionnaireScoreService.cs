/*
 * Declares storage and queries for QuestionnaireScore records, mixing synchronous and asynchronous
 * members. It covers adding, deleting and existence checks for single scores, and highest-score
 * lookups overall, per questionnaire, and for pre-test and post-test. It also covers bulk
 * deletion, either overall or by category, and score lists per questionnaire or across
 * questionnaires.
 */
using Welrodex.Models.ContentDatabase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IQuestionnaireScoreService
    {
        void AddQuestionnaireScore(QuestionnaireScore questionnaireScore);
        Task AddQuestionnaireScoreAsync(QuestionnaireScore questionnaireScore);
        void DeleteQuestionnaireScore(QuestionnaireScore questionnaireScore);
        bool QuestionnaireScoreExists(QuestionnaireScore questionnaireScore);
        
        QuestionnaireScore GetHighestRecordedQuestionnaireScore();

        Task<QuestionnaireScore> GetHighestRecordedQuestionnaireScoreByQuestionnaire(Guid questionnaireId);
        QuestionnaireScore GetHighestRecordedPreTestScore();
        QuestionnaireScore GetHighestRecordedPostTestScore();
        /// <summary>
        /// Reports whether an assessment score has been sent;
        /// MarkFirstRecordedAssessmentScoreAsSent is the matching setter, though one name says
        /// highest and the other says first recorded.
        /// </summary>
        bool HighestRecordedAssessmentScoreHasBeenSent();
        void MarkFirstRecordedAssessmentScoreAsSent();
        void DeleteAll();
        Task DeleteAllAsync();
        Task DeleteAllByCategoryAsync(Guid categoryId);

        Task<List<QuestionnaireScore>> GetAllScoresForQuestionnaireAsync(Guid questionnaireId);

        Task<List<QuestionnaireScore>> GetAllScoresForQuestionnaire(Guid questionnaireId);

        Task<List<QuestionnaireScore>> GetAllHighestRecordedQuestionnaireScoresAsync();

        Task<List<QuestionnaireScore>> GetAllQuestionnaireScoresAsync();

        Task<float> GetOverallExamsScore();

        Task<QuestionnaireScore> GetQuestionnaireScoreByQuestionnaireId(Guid questionnaireId);

        Task<QuestionnaireScore> GetByQuestionnaireAttemptId(Guid questionnaireAttemptId);
        
    }
}
