/*
 * Stores one answer of a draft as a row that links a FormInstanceId to a QuestionId, with the
 * answer text in Value and its question kind in Type. AddOrUpdate decides between insert and
 * update through FormValueLib. ToJSONString renders the answer as a single-quoted JSON fragment
 * keyed by the question id.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using WELRODEX.Data.Lib;
using Newtonsoft.Json.Linq;
using SQLite;

using WELRODEX.Utilities;

namespace WELRODEX.Data.Models
{
    public class FormValue
    {
        [PrimaryKey]
        public Guid FormValueId { get; set; }
        public Guid FormInstanceId { get; set; }                                                    //Guid of the instance this value is a part of
        public string QuestionId { get; set; }                                  //The guid of the FormQuestion

        public string Value { get; set; }                                       //The single value of this instance, the type of the value will depend on what question type this value is for.
        public ValueType Type { get; set; }

        /// <summary>
        /// Stored in SQLite as the member name rather than a number; the members take the implicit
        /// values 0 to 5.
        /// </summary>
        [Flags][SQLite.StoreAsText] public enum ValueType
        {
            textbox,                                                            //TextBox is represented as a single string
            radio,                                                              //Radio io represented by the text in the corresponding radio attribute. 
            checkbox,                                                           //Checkbox is represented as single string. Seperating values by a comma.
            photo,                                                              //Photos are represted by the fileanem in the dynamic folder.
            datetime,                                                            //DateTime is repesnted by a json formatted datetime string.
            dropdown
        };

        //Update value if exists, otherwise add value
        public async Task<Guid> AddOrUpdate()
        {

            // Only Value is copied onto a matching row, so that row keeps its own id and Type, and
            // its id is returned; with no match, this object is inserted as it stands.
            var existing = await FormValueLib.GetMatchingFormValueAsync(this);
            if (existing != null)
            {
                existing.Value = this.Value;
                return await existing.Update();
            }
            else
                return await this.Add();
        }

        public async Task<Guid> Update()
        {
            return await FormValueLib.UpdateFormValueAsync(this);
        }

        public async Task<Guid> Add()
        {
            return await FormValueLib.AddFormValueAsync(this);
        }

        public async Task Delete()
        {
            await FormValueLib.DeleteFormValueAsync(this);
        }

        /// <summary>
        /// Single quotes in the text are escaped first, and a null Value becomes empty. Object
        /// types insert the value without quotes, so checkbox, radio and dropdown values must
        /// already be JSON text. Photos are quoted here, or for export replaced by an object
        /// holding the file's base64 data and extension, or {} when no file is set. For export,
        /// datetime values have each "T" replaced by a space.
        /// </summary>
        public async Task<string> ToJSONString(bool forExport = false)
        {
            string formatString = "\n\t\t\t'{0}' : {{ \n" +
                                  "\t\t\t\t'value': " + (IsObjectType ? "{1}" : "'{1}'") + ",\n" +
                                  "\t\t\t\t'type' : '{2}'\n" +
                                  "\t\t\t}}";

            string cleanedValue = (IsObjectType ? Value : Value?.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n"))?.Replace("'", "\\'") ?? string.Empty;
            switch (Type)
            {
                case FormValue.ValueType.photo:
                    if (forExport)
                    {
                        var valueToExport = string.IsNullOrEmpty(cleanedValue) ? "{}" : string.Format("{{'data':'{0}', 'extension': '{1}'}}", await WelrodexShared.ConvertFileToBase64String(cleanedValue), System.IO.Path.GetExtension(cleanedValue));
                        cleanedValue =  valueToExport;

                    }
                    else cleanedValue = string.Format("'{0}'", cleanedValue);
                    break;

                case FormValue.ValueType.datetime:
                    if (forExport)
                    {
                        cleanedValue = cleanedValue.Replace("T", " ");
                    }
                    break;
            }

            return string.Format(formatString, this.QuestionId, cleanedValue, this.Type);
        }
        /// <summary>
        /// Decides whether the format string quotes the value; photo is included because its case
        /// in ToJSONString builds its own quoting.
        /// </summary>
        public bool IsObjectType
        {
            get
            {
                return (Type == ValueType.checkbox || Type == ValueType.radio || Type == ValueType.dropdown || Type == ValueType.photo);
            }
        }
    }
}
