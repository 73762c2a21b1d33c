using System.Text.Json;
using Newtonsoft.Json.Linq;

// ReSharper disable InconsistentNaming

namespace Autodesk.ScenarioClient;

/// <summary>
/// A set of utility functions for JSON conversion
/// </summary>
public class Util
{
    /// <summary>
    /// Converts a JToken to a plain object (Dictionary, List, or primitive).
    /// </summary>
    public static object ConvertJTokenToObject(JToken token)
    {
        // Nested objects and arrays are converted recursively, so deep input recurses deeply.
        switch (token.Type)
        {
            case JTokenType.Object:
                // Duplicate property names are resolved last-wins by the indexer rather than
                // throwing.
                var dict = new Dictionary<string, object>();
                foreach (var property in ((JObject)token).Properties())
                {
                    dict[property.Name] = ConvertJTokenToObject(property.Value);
                }

                return dict;

            case JTokenType.Array:
                var list = new List<object>();
                foreach (var item in (JArray)token)
                {
                    list.Add(ConvertJTokenToObject(item));
                }

                return list;
            case JTokenType.String:
                return token.Value<string>();
            case JTokenType.Integer:
                // Integers within the int range come back as int; larger ones keep their wider
                // type, for example 3000000000 as long.
                var integerValue = ((JValue)token).Value;
                return integerValue is long l && l >= int.MinValue && l <= int.MaxValue ? (int)l : integerValue;
            case JTokenType.Float:
                return token.Value<double>();
            case JTokenType.Boolean:
                return token.Value<bool>();
            case JTokenType.Null:
                return null;
            default:
                // Other token kinds such as dates, GUIDs and URIs come back as their string form.
                return token.ToString();
        }
    }

    /// <summary>
    /// Converts an attributes object (JToken, JsonElement, JSON string, or Dictionary) to a Dictionary for easy access.
    /// </summary>
    public static Dictionary<string, object> ConvertToDictionary(object obj)
    {
        // An existing dictionary is returned as-is, not copied, so changes by the caller affect
        // the source.
        if (obj is Dictionary<string, object> dict)
            return dict;

        if (obj is JToken jToken && jToken.Type == JTokenType.Object)
        {
            var result = new Dictionary<string, object>();
            foreach (var property in ((JObject)jToken).Properties())
            {
                result[property.Name] = ConvertJTokenToObject(property.Value);
            }

            return result;
        }

        if (obj is JsonElement jsonElement)
        {
            if (jsonElement.ValueKind == JsonValueKind.Object)
            {
                // Deserialize JsonElement object into Dictionary
                return JsonSerializer.Deserialize<Dictionary<string, object>>(jsonElement.GetRawText());
            }

            // GetRawText on a default element throws InvalidOperationException, so this branch
            // cannot return a dictionary.
            if (jsonElement.ValueKind == JsonValueKind.Undefined)
            {
                var jsonElementString = jsonElement.GetRawText();
                if (!string.IsNullOrEmpty(jsonElementString))
                {
                    return JsonSerializer.Deserialize<Dictionary<string, object>>(jsonElementString);
                }
            }
        }

        if (obj is string jsonString)
        {
            // Invalid JSON throws JsonException; a literal "null" string returns null.
            return JsonSerializer.Deserialize<Dictionary<string, object>>(jsonString);
        }

        // Arrays, primitives and any other input return null.
        return null;
    }

    /// <summary>
    /// Reads the nested "$value" then "value" entries. A missing level, or a null dict, returns an
    /// empty string, while an explicit null inner value returns null.
    /// </summary>
    public static string GetValueFromDictionary(ref Dictionary<string, object> dict)
    {
        if (dict != null && dict.TryGetValue("$value", out var valueObj))
        {
            var valueDict = ConvertToDictionary(valueObj);
            if (valueDict != null && valueDict.TryGetValue("value", out var innerValue))
            {
                return innerValue?.ToString();
            }
        }

        return "";
    }
}
