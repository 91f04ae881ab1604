using System;
using WELRODEX.Data.Models;
using System.Linq;
using SQLite;

namespace WELRODEX.Data.Lib
{
	/// <summary>
	/// Static classto hold holdMultipleChoiceQuestion helper methods
	/// </summary>
	public static class MultipleChoiceQuestionLib
	{
		/// <summary>
		/// Gets the multiple choice question for question identifier.
		/// </summary>
		/// <returns>The multiple choice question for question identifier.</returns>
		/// <param name="gdQuestionId">Gd question identifier.</param>
		public static MultipleChoiceQuestion GetMultipleChoiceQuestionForQuestionId (Guid gdQuestionId) {
			lock (DataAccess.Instance.locker) { 
				return DataAccess.Instance.Table<MultipleChoiceQuestion> ().FirstOrDefault (x => x.MultipleChoiceQuestionId == gdQuestionId);
			}

		}
	}
}
