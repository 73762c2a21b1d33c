/*
 * Converts a primitive map into a JSON object that keeps the map's string keys. Each value passes
 * through PrimitiveSerializer.SerializeValue with the map's typeid. The filled object is always
 * wrapped as $typeid map<typeid> plus $value, even when the map is empty, giving a wrapper whose
 * $value is {}.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.ApsJsonSerializer;

public class PrimitiveMapSerializer : IAECDMSerializer
{
    public JToken Serialize(IValue value)
    {
        if (value is not PrimitiveMapBase primitiveValue)
            throw new ArgumentException($"Invalid input node: {value.GetType()}");

        var mapType = primitiveValue.GetPrimitiveType();

        var result = new JObject();

        // This typeid is passed to every value as well as used in the wrapper, and it is what
        // switches DateTime values between date-only and round-trip text.
        var altTypeId = primitiveValue.GetTypeid();

            // The T in each GetValue<T> call must match its case's enum member, since
            // SerializeValue unboxes 64-bit, DateTime and Uri values with exact casts.
            switch (mapType)
            {
                case PrimitiveDataType.Int8:
                {
                    AddItems(primitiveValue.GetValue<sbyte>(), mapType, altTypeId, result);
                    break;
                }
                case PrimitiveDataType.Uint8:
                {
                    AddItems(primitiveValue.GetValue<byte>(), mapType, altTypeId, result);
                    break;
                }

                case PrimitiveDataType.Int16:
                {
                    AddItems(primitiveValue.GetValue<short>(), mapType, altTypeId, result);
                    break;
                }

                case PrimitiveDataType.Uint16:
                {
                    AddItems(primitiveValue.GetValue<ushort>(), mapType, altTypeId, result);
                    break;
                }

                case PrimitiveDataType.Int32:
                {
                    AddItems(primitiveValue.GetValue<int>(), mapType, altTypeId, result);
                    break;
                }

                case PrimitiveDataType.Uint32:
                {
                    AddItems(primitiveValue.GetValue<uint>(), mapType, altTypeId, result);
                    break;
                }

                case PrimitiveDataType.Int64:
                {
                    // Long and ulong values become decimal strings, so an entry a = 5 is written
                    // as "a": "5".
                    AddItems(primitiveValue.GetValue<long>(), mapType, altTypeId,result);
                    break;
                }
                case PrimitiveDataType.Uint64:
                {
                    AddItems(primitiveValue.GetValue<ulong>(), mapType, altTypeId,result);
                    break;
                }

                case PrimitiveDataType.Float32:
                {
                    AddItems(primitiveValue.GetValue<float>(), mapType, altTypeId, result);
                    break;
                }

                case PrimitiveDataType.Float64:
                {
                    AddItems(primitiveValue.GetValue<double>(), mapType, altTypeId, result);
                    break;
                }

                case PrimitiveDataType.String:
                {
                    AddItems(primitiveValue.GetValue<string>(), mapType, altTypeId, result);
                    break;
                }

                case PrimitiveDataType.Bool:
                {
                    AddItems(primitiveValue.GetValue<bool>(), mapType, altTypeId, result);
                    break;
                }

                case PrimitiveDataType.DateTime:
                {
                    // With typeid Date the wrapper reads map<Date>, and each value is written as
                    // yyyy-MM-dd in the invariant culture.
                    AddItems(primitiveValue.GetValue<DateTime>(), mapType, altTypeId, result);
                    break;
                }
                case PrimitiveDataType.Uri:
                {
                    AddItems(primitiveValue.GetValue<Uri>(), mapType, altTypeId, result);
                    break;
                }
                default:
                    // Unlisted primitive types throw before any wrapper is built, so no partial
                    // map is returned.
                    throw new NotSupportedException($"Unknown primitive type {mapType}.");
            }

        return new JObject
        {
            ["$typeid"] = $"map<{primitiveValue.GetTypeid()}>",
            ["$value"] = result
        };
    }

    /// <summary>
    /// Dictionary keys are unique, so JObject.Add never meets a duplicate name here; entries are
    /// added in the dictionary's enumeration order.
    /// </summary>
    private static void AddItems<T>(IReadOnlyDictionary<string, T> values, PrimitiveDataType type,
        string altTypeId, JObject result)
    {
        foreach (var item in values)
        {
            // Values are formatted one at a time, with the same typeid for every entry.
            var serializedValue = PrimitiveSerializer.SerializeValue(item.Value, type, altTypeId);
            result.Add(item.Key, serializedValue);
        }
    }
}
