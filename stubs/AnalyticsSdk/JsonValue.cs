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
                _ => "null"
            };
        }
    }
}
