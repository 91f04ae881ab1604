/*
 * Declares the questionnaire attempt lifecycle: initializing an attempt, beginning one with a
 * requested question count, and grading it with a score and category id. It also covers resetting
 * a questionnaire's questions and rebuilding an attempt's references.
 */
using Welrodex.Models.ContentDatabase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IQuestionnaireAttemptService
    {
        Task<QuestionnaireAttempt> InitializeAttempt(QuestionnaireAttempt attempt);
        Task GradeAndProcess(Guid questionnaireId, Guid questionnaireAttemptId, int score, Guid categoryId);
        Task<List<Question>> ResetAllQuestions(Guid questionnaireId);
        Task<List<Question>> BeginAttempt(Questionnaire questionnaire, int numQuestionsRequested);

        Task RebuildReferencesAsync(QuestionnaireAttempt attempt);
    }
}
