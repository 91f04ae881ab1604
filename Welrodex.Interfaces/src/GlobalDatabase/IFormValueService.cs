using Welrodex.Models.GlobalDatabase;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.GlobalDatabase;

/// <summary>
/// Repository level methods for accessing the FormValue data table in the database
/// </summary>
public interface IFormValueService
{
    /// <summary>
    /// Add or update an individual form value
    /// </summary>
    Task<bool?> AddUpdateFormValueAsync(FormValue formValue);

    /// <summary>
    /// Delete a individual form value entry
    /// </summary>
    Task<bool> DeleteFormValueAsync(FormValue formValue);

    /// <summary>
    /// Extended GetByIdAsync method as the FormValue ID is not part of the form data package and the root form data package IDs are
    /// not guaranteed to be top level IDs in the database and must be extended to the second level of the form data hierarchy
    /// to accurately get a match
    /// </summary>
    Task<FormValue> GetMatchingFormValueAsync(FormValue formValue);

    /// <summary>
    /// Get all FormValues for a FormInstance
    /// </summary>
    Task<List<FormValue>> GetAllFormValuesForFormInstanceAsync(FormInstance formInstance);

    /// <summary>
    /// Method that transforms form values for a FormInstance into a JSON description that can be passed to the WebView
    /// </summary>
    /// <param name="formInstance"></param>
    Task<string> GetFormValuesJsonStringForFormInstance(FormInstance formInstance, bool forExport = false);
    
    /// <summary>
    /// Sanitization method that prepares form fields stored in local application state for storage into the database
    /// </summary>
    Task SaveFormBulkValuesToFormInstance(FormInstance formInstance, string valuesJson);
}
