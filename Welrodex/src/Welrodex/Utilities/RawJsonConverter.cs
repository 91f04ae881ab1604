/*
 * Writes string members as raw JSON text instead of as quoted strings, and leaves reading to
 * Json.NET's default handling because CanRead is false.
 */
using Newtonsoft.Json;
using System;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace WELRODEX.Utilities
{
    /// <summary> 
    /// JsonConverter that defines methods for converting raw json strings when serializing/deserializing an object to/from a json (string).
    /// </summary>
    public class RawJsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // WriteRawValue adds no quotes or escaping, so a string holding {"a":1} is emitted as
            // a nested object, and the output is well-formed only if the text is valid JSON.
            writer.WriteRawValue(value.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(string).GetTypeInfo().IsAssignableFrom(objectType.GetTypeInfo());
        }

        public override bool CanRead
        {
            get { return false; }
        }

    }
}
