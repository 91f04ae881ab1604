using System;
using System.Threading.Tasks;
using WELRODEX.Data.Models;
using SQLite;

namespace WELRODEX.Data.Lib
{
    public static class QuestionCategoryLib
    {
        /// <summary>
        /// Returns the questionnaireCategory with the given id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static async Task<QuestionCategory> GetQuestionCategoryAsync(Guid id)
        {
            return await DataAccessAsync.Instance.Table<QuestionCategory>().Where(x => x.QuestionCategoryId == id).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns the questionnaireCategory with the given id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static QuestionCategory GetQuestionCategory(Guid id)
        {
            return DataAccess.Instance.Table<QuestionCategory>().Where(x => x.QuestionCategoryId == id).FirstOrDefault();
        }

        /// <summary>
        /// Returns the QuestionCategory with the given id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static QuestionCategory GetQuestionCategoryForQuestion(Question question)
        {
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance.Table<QuestionCategory>().Where(qc => qc.QuestionCategoryId == question.QuestionCategoryId).FirstOrDefault();
            }
        }
        
    }
}
