using System;
using WELRODEX.Data.Models;
using System.Collections.Generic;
using SQLite;

namespace WELRODEX.Data.Lib
{
	/// <summary>
	/// Static class to hold helper methods for MatchingQuestionChoice.
	/// </summary>
	public static class MatchingQuestionChoiceLib
	{
		/// <summary>
		/// Gets all matching choices for question identifier.
		/// </summary>
		/// <returns>The all matching choices for question identifier.</returns>
		/// <param name="gdQuestionId">Gd question identifier.</param>
		public static List<MatchingQuestionChoice> GetAllMatchingChoicesForQuestionId (Guid gdQuestionId) {
			lock (DataAccess.Instance.locker) {
				return DataAccess.Instance.Query<MatchingQuestionChoice>("SELECT m.* FROM MatchingQuestionChoice m WHERE m.MatchingQuestionChoiceQuestionId = ? ", gdQuestionId);
			}
		}
	}
}
