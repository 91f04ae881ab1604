/*
 * Loads questionnaires and their questions from the SQLite store and saves questionnaires,
 * offering synchronous and asynchronous forms of each lookup. The synchronous methods hold
 * DataAccess.Instance.locker for their whole body, while the async ones go through DataAccessAsync
 * without that lock. Question loading prefers the questionnaire's category pools and otherwise
 * falls back to every question of the questionnaire; either way only questions that start a pool
 * chain are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;

namespace WELRODEX.Data.Lib
{
	public static class QuestionnaireLib
	{
		/// <summary>
		/// Returns null when no row has this id.
		/// </summary>
		public static Models.Questionnaire GetQuestionnaire(Guid id)
		{
			lock (DataAccess.Instance.locker)
			{
				return DataAccess.Instance.Table<Models.Questionnaire>().FirstOrDefault(x => x.QuestionnaireId == id);
			}
		}

		public static async Task<Models.Questionnaire> GetQuestionnaireAsync(Guid id)
		{
			return await DataAccessAsync.Instance.Table<Models.Questionnaire>().Where(x => x.QuestionnaireId == id).FirstOrDefaultAsync();
		}

		public static async Task<List<Models.Questionnaire>> GetAllQuestionnairesAsync()
		{
			return await DataAccessAsync.Instance.Table<Models.Questionnaire>().ToListAsync();
		}

		/// <summary>
		/// GetQuestionnaire is called while this lock is held; C# locks are re-entrant on the same
		/// thread, so the nested lock does not block.
		/// </summary>
		public static IEnumerable<Models.Question> GetQuestionsByQuestionnaireId(Guid gdQuestionnaireId)
		{
			lock (DataAccess.Instance.locker)
			{
				List<Models.QuestionnaireQuestionCategory> catpools = QuestionnaireQuestionCategoryLib.GetQuestionCategoriesForQuestionnaireId(gdQuestionnaireId);

				// If no category pools are linked, or the pools yield no questions, control falls
				// through to the plain query for all of the questionnaire's questions.
				if (catpools.Count > 0)
				{
					List<Models.Question> categoryPoolQuestions = new List<Models.Question>();

					Models.Questionnaire questionnaire = QuestionnaireLib.GetQuestionnaire(gdQuestionnaireId);

					foreach (Models.QuestionnaireQuestionCategory questionnaireCategory in catpools)
					{
						// Only questions that belong to this questionnaire and to this pool's
						// category are picked up.
						List<Models.Question> qestions = DataAccess.Instance.Table<Models.Question>().Where(q => q.QuestionQuestionnaireId == gdQuestionnaireId && q.QuestionCategoryId == questionnaireCategory.QuestionCategoryId).ToList();

						if (qestions.Count > 0)
						{
							Models.QuestionCategory questionCategory = QuestionCategoryLib.GetQuestionCategory(questionnaireCategory.QuestionCategoryId);

							/* append each question's category to the question */
							foreach (Models.Question question in qestions)
							{
								// Each question is tagged with both its category and the pool
								// link, so callers can read pool settings without another query.
								question.Category = questionCategory;
								question.QuestionnaireQuestionCategory = questionnaireCategory;
							}

							categoryPoolQuestions.AddRange(qestions);
						}
					}


					if (categoryPoolQuestions.Count > 0)
					{
						// A question named as another's NextPoolQuestionId is a follow-on in a
						// chain. For example, with A.Next = B and C.Next = null, B is excluded and
						// A and C are returned.
						var catpoolIds = categoryPoolQuestions.Select(q => q.NextPoolQuestionId).ToList();

						return categoryPoolQuestions.Where(q => !catpoolIds.Contains(q.QuestionId));
					}
				}

				// LOWER on both sides makes the stored id match whatever letter case it was
				// written in.
				var allQuestions = DataAccess.Instance.Query<Models.Question>(
					"SELECT q.* FROM Question q WHERE LOWER(q.QuestionQuestionnaireId) = LOWER(?) ", gdQuestionnaireId.ToString()).ToList();

				var poolIds = allQuestions.Select(q => q.NextPoolQuestionId).ToList();

				// Where is deferred, so this filter runs when the caller enumerates the result,
				// over the list already read.
				return allQuestions.Where(q => !poolIds.Contains(q.QuestionId));
			}
		}

		/// <summary>
		/// Same steps as GetQuestionsByQuestionnaireId, awaited instead of run under the lock.
		/// </summary>
		public static async Task<IEnumerable<Models.Question>> GetQuestionsByQuestionnaireIdAsync(Guid gdQuestionnaireId)
		{
			List<Models.QuestionnaireQuestionCategory> catpools = await QuestionnaireQuestionCategoryLib.GetQuestionCategoriesForQuestionnaireIdAsync(gdQuestionnaireId);

			if (catpools.Count > 0)
			{
				List<Models.Question> categoryPoolQuestions = new List<Models.Question>();

				Models.Questionnaire questionnaire = await QuestionnaireLib.GetQuestionnaireAsync(gdQuestionnaireId);

				foreach (Models.QuestionnaireQuestionCategory questionnaireCategory in catpools)
				{
					List<Models.Question> qestions = await DataAccessAsync.Instance.Table<Models.Question>().Where(q => q.QuestionQuestionnaireId == gdQuestionnaireId && q.QuestionCategoryId == questionnaireCategory.QuestionCategoryId).ToListAsync();

					if (qestions.Count > 0)
					{
						Models.QuestionCategory questionCategory = await QuestionCategoryLib.GetQuestionCategoryAsync(questionnaireCategory.QuestionCategoryId);

						/* append each question's category to the question */
						foreach (Models.Question question in qestions)
						{
							question.Category = questionCategory;
							question.QuestionnaireQuestionCategory = questionnaireCategory;
						}

						categoryPoolQuestions.AddRange(qestions);
					}
				}


				if (categoryPoolQuestions.Count > 0)
				{
					var catpoolIds = categoryPoolQuestions.Select(q => q.NextPoolQuestionId).ToList();

					return categoryPoolQuestions.Where(q => !catpoolIds.Contains(q.QuestionId));
				}
			}

			var allQuestions = await DataAccessAsync.Instance.QueryAsync<Models.Question>(
				"SELECT q.* FROM Question q WHERE LOWER(q.QuestionQuestionnaireId) = LOWER(?) ", gdQuestionnaireId.ToString());

			var poolIds = allQuestions.Select(q => q.NextPoolQuestionId).ToList();

			return allQuestions.Where(q => !poolIds.Contains(q.QuestionId));
		}


		/// <summary>
		/// Acts as an upsert and returns the questionnaire's id.
		/// </summary>
		public static Guid AddQuestionnaire(Models.Questionnaire questionnaire)
		{
			lock (DataAccess.Instance.locker)
			{
				Guid id = questionnaire.QuestionnaireId;

				// An empty id marks a new record, which gets a fresh Guid before it is inserted.
				// Any other id is treated as an existing row and updated.
				if (id.Equals(Guid.Empty))
				{
					questionnaire.QuestionnaireId = Guid.NewGuid();

					DataAccess.Instance.Insert(questionnaire);
				}
				else
				{
					DataAccess.Instance.Update(questionnaire);
				}

				return questionnaire.QuestionnaireId;
			}
		}
	}
}
