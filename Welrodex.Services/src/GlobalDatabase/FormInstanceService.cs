/*
 * Creates, names, stores and reads form instances in the global database, and turns a JSON map of
 * answers into per-question FormValue rows. GetNewFormInstance builds an unsaved instance from a
 * Form. AddUpdateFormInstanceAsync gives an instance a generated unique name when its name is
 * blank, then inserts or updates it. SaveFormBulkValuesToFormInstance hands each parsed answer to
 * the injected form value service, which decides per question whether to insert or update.
 */
using Welrodex.Interfaces.GlobalDatabase;
using Welrodex.Models.ContentDatabase;
using Welrodex.Models.GlobalDatabase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Services.GlobalDatabase
{
    public class FormInstanceService: IFormInstanceService
    {
        private IGlobalDatabaseAccessService _globalDatabaseAccessService;
        private IFormValueService _formValueService;

        public FormInstanceService(IGlobalDatabaseAccessService globalDatabaseAccessService, IFormValueService formValueService)
        {
            _globalDatabaseAccessService = globalDatabaseAccessService;
            _formValueService = formValueService;
        }

        public async Task<Guid> AddUpdateFormInstanceAsync(FormInstance formInstance)
        {
            var connection = await _globalDatabaseAccessService.GetAsyncConnection();

            // Instances saved through this method never keep a blank or whitespace name: one is
            // generated before the row is written.
            if (string.IsNullOrWhiteSpace(formInstance.FormInstanceName))
                formInstance.FormInstanceName = await GenerateUniqueFormInstanceNameAsync(formInstance.FormId);

            // Insert versus update is chosen by whether a row with the same FormInstanceId exists;
            // the id is returned either way, whatever the write reported.
            if (await connection.Table<FormInstance>().FirstOrDefaultAsync(fi => fi.FormInstanceId == formInstance.FormInstanceId) == null)
            {
                await connection.InsertAsync(formInstance);
            }
            else
            {
                await connection.UpdateAsync(formInstance);
            }

            return formInstance.FormInstanceId;
        }

        public async Task DeleteFormInstanceAsync(FormInstance formInstance) => await (await _globalDatabaseAccessService.GetAsyncConnection()).DeleteAsync(formInstance);

        public async Task<FormInstance> GetFormInstanceByIdAsync(Guid formInstanceId) => await (await _globalDatabaseAccessService.GetAsyncConnection()).Table<FormInstance>().FirstOrDefaultAsync(fi => fi.FormInstanceId == formInstanceId);

        /// <summary>
        /// Yields null both when the instance does not exist and when its stored name is null.
        /// </summary>
        public async Task<string> GetFormInstanceNameByIdAsync(Guid formInstanceId) => (await GetFormInstanceByIdAsync(formInstanceId))?.FormInstanceName;

        public FormInstance GetNewFormInstance(Form form)
        {
            // A null form gives null rather than an instance.
            if (form == null) return null;

            // All status flags start false and the name starts as the form's own name; if that
            // name is blank, AddUpdateFormInstanceAsync replaces it on first save.
            return new FormInstance()
            {
                FormId = form.FormId,
                DateCreated = DateTime.UtcNow,
                HasUploadedSuccessfully = false,
                HasBeenSaved = false,
                HasExported = false,
                HasExportError = false,
                FormInstanceName = form.FormName
            };
        }

        public async Task<List<FormInstance>> GetAllFormInstancesForFormAsync(Form form)
        {
            // A null form gives an empty list, so callers can iterate without a null check.
            if (form == null)
                return new List<FormInstance>();

            return await (await _globalDatabaseAccessService.GetAsyncConnection()).Table<FormInstance>().Where(fi => fi.FormId == form.FormId).ToListAsync();
        }

        public async Task SaveFormBulkValuesToFormInstance(FormInstance formInstance, string valuesJson)
        {
            // Expects a JSON object keyed by question id, each entry an object with a type and a
            // value, e.g. {"q1":{"type":"Image","value":{...}}}.
            var valuesObject = JObject.Parse(valuesJson);

            foreach (var property in valuesObject)
            {

                var questionId = property.Key;
                // Entries whose type is missing or does not parse as a FormValueType are skipped
                // silently; the parse is case-sensitive.
                var typeValid = Enum.TryParse(property.Value.SelectToken("type")?.Value<string>(), out FormValue.FormValueType type);

                if (typeValid)
                {
                    var value = property.Value["value"];

                    string valueString;

                    // Image and Barcode values are kept as JSON text, so an object value stays an
                    // object string such as {"w":1}, and a string value keeps its quotes.
                    if (type == FormValue.FormValueType.Image || type == FormValue.FormValueType.Barcode)
                    {
                        valueString = JsonConvert.SerializeObject(value);
                    }
                    else if (value.Type == JTokenType.String)
                    {
                        // Plain strings are stored without JSON quotes: "abc" becomes abc.
                        valueString = value.Value<string>();
                    }
                    else
                    {
                        // Numbers, booleans, arrays and objects fall back to JToken.ToString, so 5
                        // becomes "5" and true becomes "True".
                        valueString = value.ToString();
                    }

                    var formValue = new FormValue
                    {
                        FormInstanceId = formInstance.FormInstanceId,
                        QuestionId = questionId,
                        Value = valueString,
                        Type = type
                    };

                    // Each answer is written separately and replaces the stored value for the same
                    // instance and question if one exists.
                    await _formValueService.AddUpdateFormValueAsync(formValue);
                }
            }
        }

        /// <summary>
        /// Builds baseName-yyyyMMdd-HHmmss from the current UTC time, using FormInstance as the
        /// base when the form is not found or its name is blank.
        /// </summary>
        private async Task<string> GenerateUniqueFormInstanceNameAsync(Guid formId)
        {
            var connection = await _globalDatabaseAccessService.GetAsyncConnection();
            var timestamp = DateTime.UtcNow.ToString("yyyyMMdd-HHmmss");
            var baseName = "FormInstance";
            var form = await connection.Table<Form>().FirstOrDefaultAsync(f => f.FormId == formId);

            if (form != null && !string.IsNullOrWhiteSpace(form.FormName))
                baseName = form.FormName;

            var candidateName = $"{baseName}-{timestamp}";
            int counter = 1;

            // On a clash, suffixes -1, -2 and so on are tried until no stored instance has the
            // name; if Survey-stamp and Survey-stamp-1 both exist, Survey-stamp-2 is returned.
            while (await connection.Table<FormInstance>().FirstOrDefaultAsync(fi => fi.FormInstanceName == candidateName) != null)
            {
                candidateName = $"{baseName}-{timestamp}-{counter}";
                counter++;
            }

            return candidateName;
        }
    }
}
