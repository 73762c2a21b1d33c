/*
 * Gives rough byte-size guesses for primitive singles, arrays and maps, chosen by the primitive
 * type each one reports. For fixed-width types only the element count matters, while strings are
 * measured, and map keys add their character length plus 3 through KeySize. Any type without a
 * case falls back to 100. GenericComplexSingle.EstimateSize calls these for values that are not
 * ISizeEstimable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Utility
{
    static class SizeEstimation
    {
        /// <summary>
        /// StringSize reuses the tag size, so every string is charged 2 bytes of overhead before
        /// any extra separators.
        /// </summary>
        public const int DataStreamTagSize = 2;
        public const int StringSize = DataStreamTagSize;

        /// <summary>
        /// Only strings are measured; every other single type counts as 10, whatever its value.
        /// </summary>
        public static int EstimateSize(PrimitiveSingleBase primitiveSingle)
        {
            switch (primitiveSingle.GetPrimitiveType())
            {
                case PrimitiveDataType.String:
                    {
                        var value = primitiveSingle.GetValue<String>();
                        // Length counts UTF-16 chars, not UTF-8 bytes as the array and map cases
                        // do, so abc gives 5 and a lone é gives 3 here.
                        return DataStreamTagSize + value.Length;
                    }
                default:
                    return 10; // "Slop" factor
            }
        }

        /// <summary>
        /// Each fixed-width case multiplies the element count by a constant for its type and uses
        /// nothing else from the values; an empty array estimates 0.
        /// </summary>
        public static int EstimateSize(PrimitiveArrayBase primitiveArray)
        {
            switch (primitiveArray.GetPrimitiveType())
            {
                // Three bools give 3 * 5 = 15.
                case PrimitiveDataType.Bool:
                    {
                        var array = primitiveArray.GetValue<Boolean>();
                        return array.Count() * 5;
                    }
                // Ten bytes give 20.
                case PrimitiveDataType.Uint8:
                    {
                        var array = primitiveArray.GetValue<Byte>();
                        return array.Count() * 2;  // 1 byte per element + 1 byte separator
                    }
                // Int8 costs one byte more per element than Uint8, so ten values give 30.
                case PrimitiveDataType.Int8:
                    {
                        var array = primitiveArray.GetValue<sbyte>();
                        return array.Count() * 3; // Unknown byte 1, element 1 byte, separator 1 byte
                    }
                // Ten ushort values give 60, whether they are all 0 or all 65535.
                case PrimitiveDataType.Uint16:
                    {
                        var array = primitiveArray.GetValue<ushort>();
                        return array.Count() * 6;   // Separator 1 byte + element 3 bytes (varint) + 2 unknown bytes
                    }
                case PrimitiveDataType.Int16:
                    {
                        var array = primitiveArray.GetValue<short>();
                        return array.Count() * 7;   // Separator 1 byte + element 5 bytes (varint) + 1 unknown byte
                    }
                case PrimitiveDataType.Uint32:
                    {
                        var array = primitiveArray.GetValue<uint>();
                        return array.Count() * 11;  // Separator 1 byte + element 5 bytes (varint) + 5 unknown bytes
                    }
                // Int32 is charged one byte more per element than Uint32: 12 against 11.
                case PrimitiveDataType.Int32:
                    {
                        var array = primitiveArray.GetValue<int>();
                        return array.Count() * 12;  // Separator 1 byte + element 10 bytes (varint) + 1 unknown byte
                    }
                // Uint64 is charged 20 per element, the same as Float64.
                case PrimitiveDataType.Uint64:
                    {
                        var array = primitiveArray.GetValue<ulong>();
                        return array.Count() * 20;  // Separator 1 byte + element 8 bytes + 11 unknown bytes
                    }
                case PrimitiveDataType.Int64:
                    {
                        var array = primitiveArray.GetValue<long>();
                        return array.Count() * 21;  // Separator 1 byte + element 10 bytes (varint) + 10 unknown bytes
                    }
                // Float32 costs 9 per element, less than half of Float64's 20.
                case PrimitiveDataType.Float32:
                    {
                        var array = primitiveArray.GetValue<float>();
                        return array.Count() * 9;  // Separator 1 byte + element 4 bytes + 4 unknown bytes
                    }
                // A 16-element Float64 array estimates 16 * 20 = 320.
                case PrimitiveDataType.Float64:
                    {
                        var array = primitiveArray.GetValue<double>();
                        return array.Count() * 20;  // Separator 1 byte + element 3 bytes + 16 unknown bytes
                    }
                case PrimitiveDataType.String:
                    {
                        // Each string costs its UTF-8 byte count plus 3. Example: the strings ab
                        // and ü give (2 + 2 + 1) + (2 + 2 + 1) = 10, since ü is 2 UTF-8 bytes.
                        int estimate = 0;
                        var array = primitiveArray.GetValue<String>();
                        foreach (var each in array)
                        {
                            estimate += Encoding.UTF8.GetByteCount(each) + StringSize + 1;
                        }
                        return estimate;
                    }
                default:
                    return 100; // "Slop" factor
            }
        }

        /// <summary>
        /// Map estimates add KeySize to a term per element; an empty map estimates 0.
        /// </summary>
        public static int EstimateSize(PrimitiveMapBase primitiveMap)
        {
            // Each map case is the key overhead from KeySize plus the same per-element factor as
            // the matching array case, except Float64 uses 17 instead of 20.
            switch (primitiveMap.GetPrimitiveType())
            {
                case PrimitiveDataType.Bool:
                    {
                        var elements = primitiveMap.GetValue<Boolean>();
                        // Two bools under keys a and bc give (1 + 3) + (2 + 3) + 2 * 5 = 19.
                        return KeySize(elements) + elements.Count * 5;
                    }
                case PrimitiveDataType.Uint8:
                    {
                        var elements = primitiveMap.GetValue<Byte>();
                        return KeySize(elements) + elements.Count * 2;  // 1 byte per element + 1 byte separator
                    }
                case PrimitiveDataType.Int8:
                    {
                        var elements = primitiveMap.GetValue<sbyte>();
                        return KeySize(elements) + elements.Count() * 3; //  Unknown byte 1, element 1 byte, separator 1 byte
                    }
                case PrimitiveDataType.Uint16:
                    {
                        var elements = primitiveMap.GetValue<ushort>();
                        return KeySize(elements) + elements.Count() * 6;   // Separator 1 byte + element 3 bytes (varint) + 2 unknown bytes
                    }
                case PrimitiveDataType.Int16:
                    {
                        var elements = primitiveMap.GetValue<short>();
                        return KeySize(elements) + elements.Count() * 7;   // Separator 1 byte + element 5 bytes (varint) + 1 unknown byte
                    }
                case PrimitiveDataType.Uint32:
                    {
                        var elements = primitiveMap.GetValue<uint>();
                        return KeySize(elements) + elements.Count() * 11;  // Separator 1 byte + element 5 bytes (varint) + 5 unknown bytes
                    }
                case PrimitiveDataType.Int32:
                    {
                        var elements = primitiveMap.GetValue<int>();
                        return KeySize(elements) + elements.Count() * 12;  // Separator 1 byte + element 10 bytes (varint) + 1 unknown byte
                    }
                case PrimitiveDataType.Uint64:
                    {
                        var elements = primitiveMap.GetValue<ulong>();
                        // Uint64 maps keep the array factor of 20 per element.
                        return KeySize(elements) + elements.Count() * 20;
                    }
                case PrimitiveDataType.Int64:
                    {
                        var elements = primitiveMap.GetValue<long>();
                        return KeySize(elements) + elements.Count * 21;  // Separator 1 byte + element 10 bytes (varint) + 10 unknown bytes
                    }
                case PrimitiveDataType.Float32:
                    {
                        var elements = primitiveMap.GetValue<float>();
                        return KeySize(elements) + elements.Count() * 9;  // Separator 1 byte + element 4 bytes + 4 unknown bytes
                    }
                case PrimitiveDataType.Float64:
                    {
                        var elements = primitiveMap.GetValue<double>();
                        // Values 1.0 and 2.0 under keys x and yz give (1 + 3) + (2 + 3) + 2 * 17 =
                        // 43.
                        return KeySize(elements) + elements.Count() * 17;  // Separator 1 byte + 16 non-separator bytes (8 * 2)
                    }
                case PrimitiveDataType.String:
                    {
                        var elements = primitiveMap.GetValue<String>();
                        int estimate = KeySize(elements);
                        foreach (var each in elements)
                        {
                            // Each string value costs 1 more than in the array case. Example: key
                            // k with value abc gives (1 + 3) + (3 + 2 + 2) = 11.
                            estimate += Encoding.UTF8.GetByteCount(each.Value) + StringSize + 2;
                        }
                        return estimate;
                    }
                default:
                    return 100; // "Slop" factor
            }
        }

        /// <summary>
        /// Counts each key by its character Length plus 3, not by UTF-8 bytes, so a key é adds 4.
        /// </summary>
        private static int KeySize<T>(IReadOnlyDictionary<String, T> map)
        {
            int keySize = 0;
            foreach (var each in map)
            {
                keySize += each.Key.Length + 3;  // Key plus 3 encoding bytes
            }
            return keySize;
        }
    }
}
