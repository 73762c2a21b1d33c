/*
 * Converts a primitive array into a bare JSON array, using the element type to select which typed
 * list to read. Each item goes through PrimitiveSerializer.SerializeValue with the array's typeid,
 * so every element follows the same formatting rules as a single primitive value. No $typeid
 * wrapper is added, unlike the primitive map.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.ApsJsonSerializer;

public class PrimitiveArraySerializer : IAECDMSerializer
{
    public JToken Serialize(IValue value)
    {
        if (value is not PrimitiveArrayBase primitiveValue)
            throw new ArgumentException($"Invalid input node: {value.GetType()}");

        var arrayType = primitiveValue.GetPrimitiveType();
        var typeid = primitiveValue.GetTypeid();
        var result = new JArray();

        // Each case's T must stay in step with its enum member. SerializeValue unboxes Int64,
        // Uint64, DateTime and Uri items with exact casts that throw InvalidCastException on any
        // other type.
        switch (arrayType)
        {
            case PrimitiveDataType.Int8:
            {
                // Int8 and the other types with no special case in SerializeValue become native
                // JSON numbers, strings or booleans.
                AddItems(result, primitiveValue.GetValue<sbyte>(), arrayType, typeid);
                break;
            }
            case PrimitiveDataType.Uint8:
            {
                AddItems(result, primitiveValue.GetValue<byte>(), arrayType, typeid);
                break;
            }

            case PrimitiveDataType.Int16:
            {
                AddItems(result, primitiveValue.GetValue<short>(), arrayType, typeid);
                break;
            }

            case PrimitiveDataType.Uint16:
            {
                AddItems(result, primitiveValue.GetValue<ushort>(), arrayType, typeid);
                break;
            }

            case PrimitiveDataType.Int32:
            {
                AddItems(result, primitiveValue.GetValue<int>(), arrayType, typeid);
                break;
            }

            case PrimitiveDataType.Uint32:
            {
                AddItems(result, primitiveValue.GetValue<uint>(), arrayType, typeid);
                break;
            }

            case PrimitiveDataType.Int64:
            {
                // 64-bit items come out as strings, so a long list [1, -2] serializes to ["1",
                // "-2"].
                AddItems(result, primitiveValue.GetValue<long>(), arrayType, typeid);
                break;
            }
            case PrimitiveDataType.Uint64:
            {
                AddItems(result, primitiveValue.GetValue<ulong>(), arrayType,typeid);
                break;
            }

            case PrimitiveDataType.Float32:
            {
                AddItems(result, primitiveValue.GetValue<float>(), arrayType, typeid);
                break;
            }

            case PrimitiveDataType.Float64:
            {
                AddItems(result, primitiveValue.GetValue<double>(), arrayType, typeid);
                break;
            }

            case PrimitiveDataType.String:
            {
                AddItems(result, primitiveValue.GetValue<string>(), arrayType, typeid);
                break;
            }

            case PrimitiveDataType.Bool:
            {
                AddItems(result, primitiveValue.GetValue<bool>(), arrayType, typeid);
                break;
            }

            case PrimitiveDataType.DateTime:
            {
                // Passing the array's typeid matters here: with typeid Date each item is written
                // as yyyy-MM-dd, and otherwise in round-trip o format.
                AddItems(result, primitiveValue.GetValue<DateTime>(), arrayType, typeid);
                break;
            }

            case PrimitiveDataType.Uri:
            {
                AddItems(result, primitiveValue.GetValue<Uri>(), arrayType, typeid);
                break;
            }

            default:
                // An enum member not listed above fails the whole array, and no partial list is
                // returned.
                throw new NotSupportedException($"Unknown primitive type {arrayType}.");
        }



        return result;
    }

    /// <summary>
    /// Appends items in list order; an empty list leaves the array empty, giving [].
    /// </summary>
    private static void AddItems<T>(JArray array, IReadOnlyList<T> values, PrimitiveDataType type, string typeid)
    {
        foreach (var item in values)
        {
            array.Add(PrimitiveSerializer.SerializeValue(item, type, typeid));
        }
    }
}
