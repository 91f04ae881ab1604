// Stores the answers of a form draft (global database) and converts them to and from the form page's JSON.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WELRODEX.Data.Models;

namespace WELRODEX.Data.Lib
{
    /// <summary>
    /// All reads and writes go to the global database through GlobalDataAccessAsync.
    /// </summary>
    public static class FormValueLib
    {
        /// <summary>
        /// Always inserts. A new id is assigned only when the value's id is empty.
        /// </summary>
        public static async Task<Guid> AddFormValueAsync(FormValue formValue)
        {
            if (formValue.FormValueId.Equals(Guid.Empty))
                formValue.FormValueId = Guid.NewGuid();

            await GlobalDataAccessAsync.Instance.InsertAsync(formValue);
            return formValue.FormValueId;
        }

        public static async Task<Guid> UpdateFormValueAsync(FormValue formValue)
        {
            await GlobalDataAccessAsync.Instance.UpdateAsync(formValue);
            return formValue.FormValueId;
        }

        public static async Task DeleteFormValueAsync(FormValue formValue)
        {
            await GlobalDataAccessAsync.Instance.DeleteAsync(formValue);
        }

        public static async Task<FormValue> GetMatchingFormValueAsync(FormValue formValue)
        {
            return await GlobalDataAccessAsync.Instance.Table<FormValue>()
                .Where(x => x.FormInstanceId == formValue.FormInstanceId && x.QuestionId == formValue.QuestionId).FirstOrDefaultAsync();
        }

        public static async Task<List<FormValue>> GetFormValuesForFormInstanceAsync(FormInstance formInstance)
        {
            return await GlobalDataAccessAsync.Instance.Table<FormValue>().Where(x => x.FormInstanceId == formInstance.FormInstanceId).ToListAsync();
        }

        /// <summary>
        /// Joins each value's ToJSONString inside braces. Two values give "{a,b\n}" and none give
        /// "{\n}". Each piece must be an object member for the result to be valid JSON.
        /// </summary>
        public static async Task<string> GetFormValuesJsonStringForFormInstance(FormInstance formInstance, bool forExport = false)
        {
            var entries = new List<string>();
            foreach (var formValue in await GetFormValuesForFormInstanceAsync(formInstance))
                entries.Add(await formValue.ToJSONString(forExport));

            return "{" + string.Join(",", entries) + "\n}";
        }

        /// <summary>
        /// Expects an object keyed by question id, each property holding "type" and "value". Case
        /// is ignored when parsing the type; an unknown type leaves the enum's default. A missing
        /// or null value leaves Value unset.
        /// </summary>
        public static async Task SaveFormBulkValuesToFormInstance(FormInstance formInstance, string valuesJson)
        {
            foreach (var property in JObject.Parse(valuesJson).Properties())
            {
                FormValue.ValueType type;
                Enum.TryParse(property.Value["type"]?.ToString(), true, out type);

                var value = property.Value["value"];
                var formValue = new FormValue { FormInstanceId = formInstance.FormInstanceId, QuestionId = property.Name, Type = type };
                if (value != null && value.Type != JTokenType.Null)
                    formValue.Value = formValue.IsObjectType && type != FormValue.ValueType.photo ? value.ToString(Formatting.None) : value.ToString();
                // Only questions present in the JSON are written. Stored values for other
                // questions stay as they were.
                await formValue.AddOrUpdate();
            }
        }
    }
}
