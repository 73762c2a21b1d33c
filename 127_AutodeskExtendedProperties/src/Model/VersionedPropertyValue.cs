/*
 * One versioned entry in a property bag. Its "value" passes through a read-only converter that
 * picks a typed value, and ToProperty pairs that value with a key-and-version schema id.
 */
using Newtonsoft.Json;
using System;

namespace Autodesk.ExtendedProperties.Model
{
    internal sealed class VersionedPropertyValue
    {
        internal sealed class PropertyValueConverter : JsonConverter<IPropertyValue>
        {
            /// <summary>
            /// Read-only converter, so the serializer never calls WriteJson.
            /// </summary>
            public sealed override bool CanWrite => false;

            public sealed override void WriteJson(JsonWriter writer, IPropertyValue? value, JsonSerializer serializer)
                => throw new NotSupportedException();

            public sealed override IPropertyValue? ReadJson(JsonReader reader, Type objectType, IPropertyValue? existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                var raw = reader.Value;
                // For objects, arrays and null, Value is null, so the whole token is loaded. This
                // moves the reader past it, and the JToken then falls through to unsupported.
                raw ??= Newtonsoft.Json.Linq.JToken.Load(reader);

                // Strings that parse as ints become integers: "42" gives 42, while "4.5" stays a
                // string.
                if (raw is string s && int.TryParse(s, out int i))
                {
                    return new IntegerPropertyValue { Value = i };
                }
                else if (raw is long l)
                {
                    // Json.NET reads whole numbers as long; 7 gives integer 7, but 3000000000
                    // overflows int and becomes float 3e9.
                    try { return new IntegerPropertyValue { Value = Convert.ToInt32(l)}; }
                    catch (OverflowException) { return new FloatPropertyValue { Value = Convert.ToDouble(l) }; }
                }

                // true maps to 1 and false to 0; other unrecognized raw types become unsupported.
                return raw switch
                {
                    bool @bool => new IntegerPropertyValue { Value = @bool ? 1 : 0 },
                    double d => new FloatPropertyValue { Value = d },
                    string str => new StringPropertyValue { Value = str },
                    _ => new UnsupportedPropertyValue(),
                };
            }
        }

        internal Property ToProperty(string schemaIdStem)
        {
            // Throws on a blank key; key "p" with the default version gives "p-1.0.0".
            ArgumentException.ThrowIfNullOrWhiteSpace(schemaIdStem);
            return new Property
            {
                SchemaId = schemaIdStem + "-" + Version,
                Value = Value
            };
        }

        [JsonProperty("value"), JsonConverter(typeof(PropertyValueConverter))]
        internal IPropertyValue Value { get; set; } = new UnsupportedPropertyValue();

        [JsonProperty("version")]
        internal string Version { get; init; } = "1.0.0";
    }
}
