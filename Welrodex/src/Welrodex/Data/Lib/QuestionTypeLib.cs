using System;
using WELRODEX.Data.Models;
using System.Linq;
using SQLite;

namespace WELRODEX.Data.Lib
{
	/// <summary>
	/// Static class contant helper questions for question types
	/// </summary>
	public static class QuestionTypeLib
	{
		/// <summary>
		/// Gets the question type for identifier.
		/// </summary>
		/// <returns>The question type for identifier.</returns>
		/// <param name="gdQuestionTypeId">Gd question type identifier.</param>
		public static QuestionType GetQuestionTypeForId (Guid gdQuestionTypeId) {
			lock (DataAccess.Instance.locker) { 
				return DataAccess.Instance.Table<QuestionType> ().FirstOrDefault (x => x.QuestionTypeId == gdQuestionTypeId);
			}
		}
	}
}
