/*
 * Declares one call that creates a questionnaire question from a questionnaire id, a position, a
 * total question count and a signature string.
 */
using Welrodex.Models.ContentDatabase;
using System;

namespace Welrodex.Services.ContentDatabase
{
    public interface IQuestionnaireQuestionService
    {
        void CreateQuestionnaireQuestion(Guid questionnaireId, int questionPosition, int totalQuestions, string questionsSignature);
    }
}
