/*
 * Looks up Form rows by FormId, with async queries through DataAccessAsync and synchronous ones
 * through DataAccess. The synchronous methods hold DataAccess.Instance.locker for the whole query,
 * so they never overlap other code taking that lock. The name and detail-text helpers return an
 * empty string when no form matches.
 */
using System;
using WELRODEX.Data.Models;
using System.Threading.Tasks;
using SQLite;
using System.Linq;

namespace WELRODEX.Data.Lib
{
    public static class FormLib
    {
        public async static Task<Form> GetFormAsync(Guid id)
		{
			var item = await DataAccessAsync.Instance.Table<Form>()
				.Where(x => x.FormId == id)
				.FirstOrDefaultAsync();

			return item;
		}

		/// <summary>
		/// Runs the same query as GetFormAsync.
		/// </summary>
		public async static Task<Form> GetFormByIdAsync(Guid formId)
        {
			var form = await DataAccessAsync.Instance.Table<Form>()
                                            .Where(x => x.FormId == formId)
                                            .FirstOrDefaultAsync();
			return form;
        }

		public static Form GetFormById(Guid formId)
		{
			lock (DataAccess.Instance.locker)
			{
				var form = DataAccess.Instance.Table<Form>()
											   .FirstOrDefault(x => x.FormId == formId);
				return form;
			}
		}

		public static string GetFormNameForFormId(Guid formId)
		{
			lock (DataAccess.Instance.locker)
			{
				var form = DataAccess.Instance.Table<Form>()
											   .FirstOrDefault(x => x.FormId == formId);
				if (form == null)
				{
					return string.Empty;
				}
				return form.FormName;
			}
		}

		public static string GetFormDisplayDetailTextForFormId(Guid formId)
		{
			lock (DataAccess.Instance.locker)
			{
				var form = DataAccess.Instance.Table<Form>()
											   .FirstOrDefault(x => x.FormId == formId);
				if (form == null)
				{
					return string.Empty;
				}
				// For a form named Intake this gives "Form: Intake".
				return "Form: " + form.FormName;
			}
		}
    }
}
