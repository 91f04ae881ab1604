/*
 * Reads, saves and randomly samples the Question rows of a questionnaire. Synchronous methods hold
 * DataAccess.Instance.locker around each database call, while their async twins use
 * DataAccessAsync without it. AddQuestion assigns a new Guid when QuestionId is empty, so
 * inserting and updating share one method.
 */
using WELRODEX.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WELRODEX.Data.Lib
{
    public static class QuestionLib
    {
        public static Question GetQuestion(Guid id)
        {
            lock (DataAccess.Instance.locker)
            {
                return DataAccess.Instance.Table<Question>().FirstOrDefault(x => x.QuestionId == id);
            }
        }

        public static async Task<Question> GetQuestionAsync(Guid id)
        {
            return await DataAccessAsync.Instance.Table<Question>().Where(x => x.QuestionId == id).FirstOrDefaultAsync();
        }


        public static Guid AddQuestion(Question question)
        {
            lock (DataAccess.Instance.locker)
            {
                var questionId = question.QuestionId;
                if (questionId.Equals(Guid.Empty))
                {
                    question.QuestionId = Guid.NewGuid();
                    DataAccess.Instance.Insert(question);
                }
                else
                {
                    DataAccess.Instance.Update(question);
                }

                return question.QuestionId;
            }
        }

        public static List<Question> GetRandomQuestionsForQuestionnaire(Questionnaire questionnaire, int numQuestions, bool includeNextPoolQuestions = false)
        {
            lock (DataAccess.Instance.locker)
            {
                // The SQL joins to Questionnaire and orders by RANDOM(), so each call returns the
                // questionnaire's questions in a newly shuffled order before trimming.
                var questions = DataAccess.Instance.Query<Question>("SELECT q.* FROM Question q JOIN Questionnaire qn ON q.QuestionQuestionnaireId = qn.QuestionnaireId WHERE qn.QuestionnaireId = ? ORDER BY RANDOM() ", questionnaire.QuestionnaireId);
                if (includeNextPoolQuestions)
                {
                    return questions.ToList().GetRange(0, Math.Min(numQuestions, questions.Count));
                }
                else
                {
                    // Questions that another question names as its NextPoolQuestionId are held
                    // back from this draw. For example, if A points to B, then A can be drawn but
                    // B is left out.
                    var poolIds = questions.Select(q => q.NextPoolQuestionId).ToList();
                    var filtered = questions.Where(q => !poolIds.Contains(q.QuestionId)).ToList();
                    // Math.Min caps the count at what is available, so asking for 10 from 4
                    // returns all 4. A negative numQuestions makes GetRange throw.
                    return filtered.GetRange(0, Math.Min(numQuestions, filtered.Count));
                }
            }
        }

        public static async Task<List<Question>> GetRandomQuestionsForQuestionnaireAsync(Questionnaire questionnaire, int numQuestions, bool includeNextPoolQuestions = false)
        {
            // This uses the same query, pool filtering and trimming as the locked version, awaited
            // so the calling thread is not blocked. No locker is taken here.
            var questions = await DataAccessAsync.Instance.QueryAsync<Question>("SELECT q.* FROM Question q JOIN Questionnaire qn ON q.QuestionQuestionnaireId = qn.QuestionnaireId WHERE qn.QuestionnaireId = ? ORDER BY RANDOM() ", questionnaire.QuestionnaireId);
            if (includeNextPoolQuestions)
            {
                return questions.ToList().GetRange(0, Math.Min(numQuestions, questions.Count));
            }
            else
            {
                var poolIds = questions.Select(q => q.NextPoolQuestionId).ToList();
                var filtered = questions.Where(q => !poolIds.Contains(q.QuestionId)).ToList();
                return filtered.GetRange(0, Math.Min(numQuestions, filtered.Count));
            }
        }
    }
}
