/*
 * Turns one primitive value into a JSON token and also provides SerializeValue, the formatting
 * step that the primitive array and map serializers reuse for each item. Serialize reads the value
 * with the CLR type matching its declared primitive type and passes it on with its typeid.
 * SerializeValue then picks the JSON form: 64-bit integers and URIs as strings, DateTime as text
 * whose layout depends on the typeid, and everything else as a native JSON value.
 */
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AECDM.ApsJsonSerializer;

public class PrimitiveSerializer : IAECDMSerializer
{
    public JToken Serialize(IValue value)
    {
        if (value is not PrimitiveSingleBase primitiveValue)
            throw new ArgumentException($"Invalid input node: {value.GetType()}");

        var primitiveType = primitiveValue.GetPrimitiveType();

        var typeid = primitiveValue.GetTypeid();
        // Unlike the array and map serializers, the result here is a bare JValue with no $typeid
        // wrapper.
        switch (primitiveType)
        {
            case PrimitiveDataType.Int8:
                return SerializeValue(primitiveValue.GetValue<sbyte>(), primitiveType, typeid);
            case PrimitiveDataType.Uint8:
                return SerializeValue(primitiveValue.GetValue<byte>(), primitiveType, typeid);
            case PrimitiveDataType.Int16:
                return SerializeValue(primitiveValue.GetValue<short>(), primitiveType, typeid);
            case PrimitiveDataType.Uint16:
                return SerializeValue(primitiveValue.GetValue<ushort>(), primitiveType, typeid);
            case PrimitiveDataType.Int32:
                return SerializeValue(primitiveValue.GetValue<int>(), primitiveType, typeid);
            case PrimitiveDataType.Uint32:
                return SerializeValue(primitiveValue.GetValue<uint>(), primitiveType, typeid);
            case PrimitiveDataType.Int64:
                return SerializeValue(primitiveValue.GetValue<long>(), primitiveType, typeid);
            case PrimitiveDataType.Uint64:
                return SerializeValue(primitiveValue.GetValue<ulong>(), primitiveType, typeid);
            case PrimitiveDataType.Float32:
                return SerializeValue(primitiveValue.GetValue<float>(), primitiveType, typeid);
            case PrimitiveDataType.Float64:
                return SerializeValue(primitiveValue.GetValue<double>(), primitiveType, typeid);
            case PrimitiveDataType.String:
                return SerializeValue(primitiveValue.GetValue<string>(), primitiveType, typeid);
            case PrimitiveDataType.Bool:
                return SerializeValue(primitiveValue.GetValue<bool>(), primitiveType, typeid);
            case PrimitiveDataType.DateTime:
                return SerializeValue(primitiveValue.GetValue<DateTime>(), primitiveType, typeid);
            case PrimitiveDataType.Uri:
                return SerializeValue(primitiveValue.GetValue<Uri>(), primitiveType, typeid);
            default:
                throw new NotSupportedException($"Unknown primitive type {primitiveType}.");
        }
    }

    /// <summary>
    /// T must be the exact CLR type for the given type, because the special cases unbox through
    /// object; passing an int with type Int64, for example, throws InvalidCastException.
    /// </summary>
    internal static JValue SerializeValue<T>(T value, PrimitiveDataType type, string typeid)
    {
        switch (type)
        {
            case PrimitiveDataType.Int64:
            {
                // A string keeps every digit: a long such as 9007199254740993 is above 2^53 and
                // would lose precision in JSON readers that parse numbers as doubles.
                var intValue = (long)(object)value!;
                return new JValue(intValue.ToString());
            }
            case PrimitiveDataType.Uint64:
            {
                var uintValue = (ulong)(object)value!;
                return new JValue(uintValue.ToString());
            }
            case PrimitiveDataType.DateTime:
            {
                var dateValue = (DateTime)(object)value!;
                // Only the exact, case-sensitive typeid Date gets date-only text. The time part is
                // dropped and the format does not depend on culture.
                if (typeid == "Date")
                {
                    return new JValue(dateValue.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
                }
                // The o round-trip pattern keeps fractional seconds and the Kind marker: Z for
                // Utc, an offset for Local, and nothing for Unspecified.
                return new JValue(dateValue.ToString("o"));
            }
            case PrimitiveDataType.Uri:
            {
                var uriValue = (Uri)(object)value!;
                return new JValue(uriValue.ToString());
            }
            default:
                // The remaining types (Int8 through Uint32, floats, strings and bools) are written
                // as native JSON values.
                return new JValue(value);
        }
    }
}
