// Stand-in for the desktop analytics SDK: JsonValue, a JSON value (null, boolean, number, text or object) that data sets and messages are made of.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace Autodesk.ADPDesktopSDK
{
    public class JsonValue
    {
        private readonly object m_value;
        private readonly Dictionary<string, JsonValue> m_members;

        /// <summary>An empty object, whose members are set through the indexer.</summary>
        public JsonValue() => m_members = new Dictionary<string, JsonValue>();

        public JsonValue(bool value) => m_value = value;

        public JsonValue(double value) => m_value = value;

        public JsonValue(string value) => m_value = value;

        /// <summary>A value made from an object: a JsonValue is copied, text, numbers and booleans are kept, anything else becomes its JSON.</summary>
        public JsonValue(object value)
        {
            switch (value)
            {
                case null: break;
                case JsonValue other: m_value = other.m_value; m_members = other.m_members; break;
                case string or bool: m_value = value; break;
                case double or float or int or long: m_value = System.Convert.ToDouble(value, CultureInfo.InvariantCulture); break;
                default:
                    JsonElement element = JsonSerializer.SerializeToElement(value, value.GetType());
                    if (element.ValueKind == JsonValueKind.Object)
                    {
                        m_members = new Dictionary<string, JsonValue>();
                        foreach (JsonProperty property in element.EnumerateObject())
                            m_members[property.Name] = new JsonValue(property.Value);
                    }
                    else
                        m_value = element;
                    break;
            }
        }

        private JsonValue(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    m_members = new Dictionary<string, JsonValue>();
                    foreach (JsonProperty property in element.EnumerateObject())
                        m_members[property.Name] = new JsonValue(property.Value);
                    break;
                case JsonValueKind.String: m_value = element.GetString(); break;
                case JsonValueKind.Number: m_value = element.GetDouble(); break;
                case JsonValueKind.True: m_value = true; break;
                case JsonValueKind.False: m_value = false; break;
                case JsonValueKind.Array: m_value = element.Clone(); break;
            }
        }

        public bool ContainsKey(string name) => m_members != null && m_members.ContainsKey(name);

        public static implicit operator JsonValue(bool value) => new JsonValue(value);

        public static implicit operator JsonValue(double value) => new JsonValue(value);

        public static implicit operator JsonValue(string value) => new JsonValue(value);

        public bool IsObject => m_members != null;

        /// <summary>The member of an object; null when it has none by that name. Setting one on a value that is not an object throws.</summary>
        public JsonValue this[string name]
        {
            get => m_members != null && m_members.TryGetValue(name, out JsonValue member) ? member : null;
            set
            {
                if (m_members == null) throw new System.InvalidOperationException("The JSON value is not an object.");
                m_members[name] = value;
            }
        }

        public IEnumerable<string> Keys => m_members?.Keys ?? Enumerable.Empty<string>();

        /// <summary>The text of a text value, else the value's JSON.</summary>
        public string AsString() => m_value as string ?? ToString();

        public override string ToString()
        {
            if (m_members != null)
                return "{" + string.Join(",", m_members.Select(m => JsonSerializer.Serialize(m.Key) + ":" + (m.Value?.ToString() ?? "null"))) + "}";
            return m_value switch
            {
                bool b => b ? "true" : "false",
                double d => d.ToString("R", CultureInfo.InvariantCulture),
                string s => JsonSerializer.Serialize(s),
                JsonElement e => e.GetRawText(),
                _ => "null"
            };
        }
    }
}
