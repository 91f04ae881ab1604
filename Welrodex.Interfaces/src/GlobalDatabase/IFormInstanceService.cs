using Welrodex.Models.ContentDatabase;
using Welrodex.Models.GlobalDatabase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.GlobalDatabase
{
    /// <summary>
    /// Database repository for Form Instance data
    /// </summary>
    public interface IFormInstanceService
    {
        /// <summary>
        /// Add or update a form instance
        /// </summary>
        Task<Guid> AddUpdateFormInstanceAsync(FormInstance formInstance);

        /// <summary>
        /// Sanitization method that prepares a merged form instance JSON string for storage into the database
        /// </summary>  
        Task SaveFormBulkValuesToFormInstance(FormInstance formInstance, string valuesJson);

        /// <summary>
        /// Delete a form instance
        /// </summary>
        Task DeleteFormInstanceAsync(FormInstance formInstance);

        /// <summary>
        /// Get a form instance by its id
        /// </summary>
        Task<FormInstance> GetFormInstanceByIdAsync(Guid formInstanceId);

        /// <summary>
        /// Get only the form instance name using the unique formInstanceId
        /// </summary>
        /// <param name="formInstanceId">The unique ID of a form instance</param>
        Task<string> GetFormInstanceNameByIdAsync(Guid formInstanceId);

        /// <summary>
        /// Get all form instances by its corresponding form
        /// </summary>
        Task<List<FormInstance>> GetAllFormInstancesForFormAsync(Form form);

        /// <summary>
        /// Populate a form instance object with an existing form and defaults
        /// </summary>
        FormInstance GetNewFormInstance(Form form);
    }
}
