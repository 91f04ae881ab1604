/*
 * Returns the category link rows of one questionnaire, leaving out those whose question count is
 * zero. The async variant loads the whole table, then filters and sorts in memory; the synchronous
 * one filters in the query under the shared DataAccess lock and applies no ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
	public static class QuestionnaireQuestionCategoryLib
    {
        /// <summary>
        /// Returns the question categories for the given questionnaireId
        /// </summary>
        /// <param name="questionnaireid"></param>
        /// <returns></returns>
        public static async Task<List<QuestionnaireQuestionCategory>> GetQuestionCategoriesForQuestionnaireIdAsync(Guid questionnaireid)
        {
            var qqcList = await DataAccessAsync.Instance.Table<QuestionnaireQuestionCategory>().ToListAsync();
            var filteredQqcList = qqcList.Where(qqc => qqc.QuestionnaireId == questionnaireid && qqc.QuestionnaireQuestionCategoryQuestionCount != 0).ToList();
            // Sorts ascending by category order, so orders 3, 1, 2 come back as 1, 2, 3.
            return filteredQqcList.OrderBy(c => c.QuestionnaireQuestionCategoryOrder).ToList();
        }

        /// <summary>
        /// Returns the question categories for the given questionnaireId
        /// </summary>
        /// <param name="questionnaireid"></param>
        /// <returns></returns>
        public static List<QuestionnaireQuestionCategory> GetQuestionCategoriesForQuestionnaireId(Guid questionnaireid)
        {
            // Serializes use of the synchronous connection with the other lookups that lock the
            // same object.
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance.Table<QuestionnaireQuestionCategory>().Where(qqc => qqc.QuestionnaireId == questionnaireid && qqc.QuestionnaireQuestionCategoryQuestionCount != 0).ToList();
            }
        }

    }
}
