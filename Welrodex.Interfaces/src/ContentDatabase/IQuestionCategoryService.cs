/*
 * Declares asynchronous lookups of a QuestionCategory, either directly by its Guid or from a given
 * Question.
 */
using Welrodex.Models.ContentDatabase;
using System;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IQuestionCategoryService
    {
        Task<QuestionCategory> GetQuestionCategoryAsync(Guid questionCategoryId);
        Task<QuestionCategory> GetQuestionCategoryForQuestionAsync(Question question);
    }
}
