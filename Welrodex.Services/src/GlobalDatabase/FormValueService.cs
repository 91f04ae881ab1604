/*
 * Stores and reads FormValue rows, one per question of a form instance, in the global database
 * through the shared async connection. AddUpdateFormValueAsync is the single write path, used both
 * by the bulk save here and by the form instance service. It treats the pair of instance id and
 * question id as the key. GetFormValuesJsonStringForFormInstance serialises all of an instance's
 * rows into one JSON string.
 */
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.GlobalDatabase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Services.GlobalDatabase
{
    public class FormValueService: IFormValueService
    {
        private IGlobalDatabaseAccessService _globalDatabaseAccessService;

        public FormValueService(IGlobalDatabaseAccessService globalDatabaseAccessService)
        {
            _globalDatabaseAccessService = globalDatabaseAccessService;
        }

        public async Task<bool?> AddUpdateFormValueAsync(FormValue formValue)
        {
            int result = 0;
            var connection = await _globalDatabaseAccessService.GetAsyncConnection();
            // Looks up by instance and question rather than by FormValueId, so saving an answer
            // twice for the same question keeps a single row.
            var existingFormValue = await connection.Table<FormValue>()
                                                    .FirstOrDefaultAsync(fv => fv.FormInstanceId == formValue.FormInstanceId && fv.QuestionId == formValue.QuestionId);

            if (existingFormValue != null)
            {
                // Only Value is copied onto the stored row; its Type and FormValueId stay as they
                // were, and the passed object itself is not written.
                existingFormValue.Value = formValue.Value;
                result = await connection.UpdateAsync(existingFormValue);
            }
            else
            {
                result = await connection.InsertAsync(formValue);
            }

            // The nullable return is only ever true or false here: true when SQLite reports a
            // changed row.
            return result > 0;
        }

        public async Task<bool> DeleteFormValueAsync(FormValue formValue)
        {
            return await (await _globalDatabaseAccessService.GetAsyncConnection()).DeleteAsync(formValue) > 0;
        }

        public async Task<FormValue> GetMatchingFormValueAsync(FormValue formValue)
        {
            // Matches on FormValueId and FormInstanceId together, so a row with the right id under
            // another instance is not returned; the result is null when none matches.
            return await (await _globalDatabaseAccessService.GetAsyncConnection()).Table<FormValue>().FirstOrDefaultAsync(fv => fv.FormValueId == formValue.FormValueId && fv.FormInstanceId == formValue.FormInstanceId);
        }

        public async Task<List<FormValue>> GetAllFormValuesForFormInstanceAsync(FormInstance formInstance)
        {
            return await (await _globalDatabaseAccessService.GetAsyncConnection()).Table<FormValue>().Where(fv => fv.FormInstanceId == formInstance.FormInstanceId).ToListAsync();
        }

        public async Task<string> GetFormValuesJsonStringForFormInstance(FormInstance formInstance, bool forExport = false)
        {
            var formValues = await GetAllFormValuesForFormInstanceAsync(formInstance);

            // No stored values yields an empty string rather than "[]"; the forExport flag does
            // not change the output.
            if (formValues.Count == 0)
                return string.Empty;

            return JsonConvert.SerializeObject(formValues);
        }

        public async Task SaveFormBulkValuesToFormInstance(FormInstance formInstance, string valuesJson)
        {
            var valuesObject = JObject.Parse(valuesJson);

            foreach (var property in valuesObject)
            {
                var questionId = property.Key;
                // Entries without a parseable type are skipped. Every value token is stored via
                // ToString, so a string is stored unquoted, an object as indented JSON text, and a
                // missing value becomes null.
                if (!Enum.TryParse<FormValue.FormValueType>(property.Value?.SelectToken("type")?.Value<string>() ?? string.Empty, out var valueType))
                    continue;
                    var value = property.Value?["value"]?.ToString();

                    var formValue = new FormValue
                    {
                        FormInstanceId = formInstance.FormInstanceId,
                        QuestionId = questionId,
                        Value = value,
                        Type = valueType
                    };

                    await AddUpdateFormValueAsync(formValue);
            }
        }
    }
}
