/*
 * Saves, reads and deletes FormInstance rows through the shared GlobalDataAccessAsync connection.
 * AddFormInstanceAsync uses GetFormInstanceByIdAsync to decide between update and insert, so it
 * serves both new and existing records. The name lookup reuses that same query, and instances are
 * listed per form by FormId.
 */
using System;
using WELRODEX.Data.Models;
using System.Threading.Tasks;
using SQLite;
using System.Collections.Generic;
using System.Linq;

namespace WELRODEX.Data.Lib
{
    public static class FormInstanceLib
    {
        /// <summary>
        /// Adds or Updates an existing object
        /// </summary>
        /// <param name="formInstance"></param>
        public async static Task<Guid> AddFormInstanceAsync(FormInstance formInstance)
        {
            // An empty id marks a new record, so it gets a fresh Guid here. The lookup below then
            // finds no row, the record is inserted under that id, and the id is returned to the
            // caller.
            if(formInstance.FormInstanceId.Equals(Guid.Empty))
            {
                formInstance.FormInstanceId = Guid.NewGuid();   
            }

            // The row is looked up before writing, so update or insert depends on what is stored,
            // not on whether the caller supplied an id.
            var existing = await GetFormInstanceByIdAsync(formInstance.FormInstanceId);
            if (existing != null)
            {
                await GlobalDataAccessAsync.Instance.UpdateAsync(formInstance);
            }
            else 
            {
                await GlobalDataAccessAsync.Instance.InsertAsync(formInstance);
            }

            return formInstance.FormInstanceId;
        }

        /// <summary>
        /// Calls UpdateAsync directly, with no id assignment or existence check, unlike
        /// AddFormInstanceAsync.
        /// </summary>
        public async static Task<Guid> UpdateFormInstanceAsync(FormInstance formInstance)
        {
            await GlobalDataAccessAsync.Instance.UpdateAsync(formInstance);
            return formInstance.FormInstanceId;
        }

        public async static Task DeleteFormInstanceAsync(FormInstance formInstance)
        {
            await GlobalDataAccessAsync.Instance.DeleteAsync(formInstance);
        }

        public async static Task<FormInstance> GetFormInstanceByIdAsync(Guid formInstanceId)
        {
            var item = await GlobalDataAccessAsync.Instance.Table<FormInstance>()
                .Where(x => x.FormInstanceId == formInstanceId)
                .FirstOrDefaultAsync();
            return item;
        } 

        public async static Task<string> GetFormInstanceNameByIdAsync(Guid formInstanceId)
        {
            var formInstance = await GetFormInstanceByIdAsync(formInstanceId);
            if(formInstance != null)
            {
                return formInstance.FormInstanceName;
            }
            // A missing instance gives null here, not an empty string.
            return null;

        }

		public async static Task<List<FormInstance>> GetAllFormInstancesForFormAsync(Form form) 
		{
			// A null form yields an empty list rather than null, so callers can iterate the result
			// directly.
			if (form != null)
			{
				var formInstances = await GlobalDataAccessAsync.Instance.Table<FormInstance>()
																	 .Where(x => x.FormId == form.FormId)
				                                                     .ToListAsync();
				return formInstances; 
			}

			return new List<FormInstance>();
		} 

    }
}
