/*
 * JSON helpers that serialize and deserialize with Newtonsoft.Json, using camel-cased property
 * names both ways.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Autodesk.Revit.Issues.Management.Extensions
{
    public static class SerializationExtensions
    {
        private static readonly JsonSerializerSettings DefaultSettings = new()
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        public static string ToJson(this object instance)
        {
            return JsonConvert.SerializeObject(instance, DefaultSettings);
        }

        public static string ToJsonFormat(this DateTime input)
        {
            // Newtonsoft writes a DateTime as a quoted ISO 8601 string, so removing the quote
            // characters leaves the bare timestamp text.
            return input.ToJson().Replace("\"", string.Empty);
        }

        public static T ParseJson<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json, DefaultSettings);
        }
    }
}
