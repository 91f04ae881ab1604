/*
 * Stores and queries QuestionnaireScore rows in the local SQLite database. Synchronous methods
 * serialise on DataAccess.Instance.locker, while async methods go through DataAccessAsync.Instance
 * without that lock. A score whose id is Guid.Empty is treated as new and given an id before
 * insert; any other id is written as an update. Queries pick the top score overall, per pre-test
 * flag or per questionnaire, and the table can be wiped wholly or by category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
	public class QuestionnaireScoreLib
	{
		/// <summary>
		/// Returns the stored id, which callers need when the passed score was new, since the id is
		/// assigned here.
		/// </summary>
		public static Guid AddQuestionnaireScore (QuestionnaireScore questionnaireScore)
		{
			lock (DataAccess.Instance.locker) {
				var id = questionnaireScore.QuestionnaireScoreId;
				// Guid.Empty marks a score never saved; the id is set before Insert so the row is
				// keyed by it.
				if (id.Equals(Guid.Empty)) {
					// Need to create one first 
					questionnaireScore.QuestionnaireScoreId = Guid.NewGuid();
					DataAccess.Instance.Insert (questionnaireScore);
				} else {
					DataAccess.Instance.Update (questionnaireScore);
				}
				id = questionnaireScore.QuestionnaireScoreId;
				return id;
			}
		} 

		/// <summary>
		/// Same upsert rule as AddQuestionnaireScore, but it does not take the locker.
		/// </summary>
		public static async Task<Guid> AddQuestionnaireScoreAsync (QuestionnaireScore questionnaireScore)
		{
				if (questionnaireScore.QuestionnaireScoreId.Equals(Guid.Empty)) {
					// Need to create one first 
					questionnaireScore.QuestionnaireScoreId = Guid.NewGuid();
					await DataAccessAsync.Instance.InsertAsync(questionnaireScore);
				} else {
					await DataAccessAsync.Instance.UpdateAsync(questionnaireScore);
				}
			return questionnaireScore.QuestionnaireScoreId;
		} 

		public static void DeleteQuestionnaireScore (QuestionnaireScore questionnaireScore)
		{
			lock (DataAccess.Instance.locker) {
				DataAccess.Instance.Delete (questionnaireScore);
			}
		}

		/// <summary>
		/// Matches on QuestionnaireScoreId only; other fields of the argument are ignored.
		/// </summary>
		public static bool QuestionnaireScoreExists (QuestionnaireScore questionnaireScore)
		{
			lock (DataAccess.Instance.locker) {
				var check = DataAccess.Instance.Table<QuestionnaireScore> ().Where (x =>
					            x.QuestionnaireScoreId == questionnaireScore.QuestionnaireScoreId).FirstOrDefault ();

				if (check == null) {
					return false;
				} else
					return true;
			}
		}

		public static QuestionnaireScore GetHighestRecordedQuestionnaireScore()
		{
			lock (DataAccess.Instance.locker) {
				// Returns the highest-scoring non-pre-test row, or null when there is none.
				return DataAccess.Instance.Table<QuestionnaireScore>().OrderByDescending (x => x.Score).Where(x => x.IsPreTest == false).FirstOrDefault ();
			}
		}

		public static QuestionnaireScore GetHighestRecordedPreTestScore()
		{
			lock (DataAccess.Instance.locker) {
				return DataAccess.Instance.Table<QuestionnaireScore>().OrderByDescending (x => x.Score).Where(x => x.IsPreTest == true).FirstOrDefault ();
			}
		}

		public static bool HighestRecordedAssesmentScoreHasBeenSent()
		{
			lock (DataAccess.Instance.locker) {
				// Unlike the two getters above, this ranks all rows, pre-test ones included, and
				// reports false when the table is empty.
				var scoreEntity = DataAccess.Instance.Table<QuestionnaireScore> ().OrderByDescending (x => x.Score).FirstOrDefault ();

				if (scoreEntity == null) return false;
				else return scoreEntity.ScoreSent;
			}
		}

		public static void MarkFirstRecordedAssesmentScoreAsSent()
		{
			lock (DataAccess.Instance.locker) {
				// Takes the first row in table order, not the highest score; with an empty table a
				// new score of 0 is built in memory before being flagged.
				var scoreEntity = DataAccess.Instance.Table<QuestionnaireScore> ().FirstOrDefault ();
				if(scoreEntity == null)
					scoreEntity = new QuestionnaireScore {Score = 0};
				
				scoreEntity.ScoreSent = true;
				scoreEntity.Update ();
			}
		}

		public static void ClearAll()
		{
			lock (DataAccess.Instance.locker) {
				DataAccess.Instance.DeleteAll<QuestionnaireScore> ();
			}
		}

		public static async Task ClearAllByCategoryAsync(Guid gdCategoryId)
		{
			await DataAccessAsync.Instance.ExecuteAsync ("DELETE FROM QuestionnaireScore WHERE CategoryId = ?", gdCategoryId);
		}

		public static async Task ClearAllAsync()
		{
			await DataAccessAsync.Instance.ExecuteAsync ("DELETE FROM QuestionnaireScore");
		}

		public static async Task<List<QuestionnaireScore>> GetAllScoresForQuestionnaireAsync(Guid questionnaireId)
		{
			return await DataAccessAsync.Instance.Table<QuestionnaireScore>().Where(x => x.QuestionnaireId == questionnaireId).ToListAsync();
		}

		public static List<QuestionnaireScore> GetAllScoresForQuestionnaire(Guid questionnaireId)
		{
			lock (DataAccess.Instance.locker) {
				return DataAccess.Instance.Query<QuestionnaireScore>("SELECT x.* FROM QuestionnaireScore x WHERE x.QuestionnaireId = ? ", questionnaireId); 
			}
		}

		public static async Task<List<QuestionnaireScore>> GetAllHighestRecordedQuestionnaireScoresAsync()
		{
			// The inner query finds each questionnaire's maximum Score, the join keeps rows that
			// reach it, and the outer GROUP BY keeps one row per questionnaire when several tie.
			// For example, scores 7, 9, 9 for A and 5 for B give one A row with 9 and the B row
			// with 5.
			const string sql = @"
				SELECT qs.* FROM QuestionnaireScore qs
				INNER JOIN (
					SELECT QuestionnaireId, MAX(Score) as MaxScore FROM QuestionnaireScore
					GROUP BY QuestionnaireId
				) a ON  qs.QuestionnaireId = a.QuestionnaireId AND qs.Score = a.MaxScore
				GROUP BY qs.QuestionnaireId
			";

			var list = await DataAccessAsync.Instance.QueryAsync<QuestionnaireScore>(sql);

			// CacheProperties is awaited for each row one at a time, before the list is sorted.
			foreach (var item in list)
			{
				await item.CacheProperties();
			}

			var alphaComparer = new Utilities.AlphabeticComparer(true);
			list.Sort(alphaComparer);
			return list;
		}
	}
}
