/*
 * Converts a raw int into an enum value, accepting only enums whose underlying type is exactly
 * int.
 */
using System;
using System.Numerics;

namespace Autodesk.ExtendedProperties
{
    internal static class EnumUtil
    {
        public static TEnum FromUnderlying<TEnum>(int value) where TEnum : struct, Enum
        {
            return FromUnderlying<TEnum, int>(value);
        }

        private static TEnum FromUnderlying<TEnum, TRaw>(TRaw value) where TEnum : struct, Enum where TRaw : IBinaryInteger<TRaw>
        {
            // A byte- or long-backed enum throws here, while an int with no named member still
            // converts because Enum.ToObject does not check it.
            if (Enum.GetUnderlyingType(typeof(TEnum)) != typeof(TRaw))
            {
                throw new ArgumentException("Incorrect raw value type for enum conversion.", nameof(value));
            }

            return (TEnum)Enum.ToObject(typeof(TEnum), value);
        }
    }
}
