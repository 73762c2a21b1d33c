/*
 * Maps each supported CLR primitive type to its PrimitiveDataType member and to that member's
 * name. PrimitiveTypeInfo implements the generic interface once per type, and each explicit
 * EnumOfImpl returns one fixed member. EnumOf<T> casts the instance to IPrimitiveTypeInfo<T> to
 * reach the matching implementation, and NameOf<T> turns the result into text. The primitive
 * single, array and map classes store both results once per closed type in static fields.
 */
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System;

namespace Autodesk.AECDM.TraversalAPI.Internal
{
    internal interface IPrimitiveTypeInfo<T>
    {
        public string NameOf<U>();
        public PrimitiveDataType EnumOf<U>();
        public PrimitiveDataType EnumOfImpl();
    }

    /// <summary>
    /// Nullable forms such as int? and the Enum data type have no implementation here, so they
    /// count as unsupported.
    /// </summary>
    internal class PrimitiveTypeInfo : IPrimitiveTypeInfo<sbyte>, IPrimitiveTypeInfo<byte>, IPrimitiveTypeInfo<short>, IPrimitiveTypeInfo<ushort>, IPrimitiveTypeInfo<int>, IPrimitiveTypeInfo<uint>, IPrimitiveTypeInfo<long>, IPrimitiveTypeInfo<ulong>, IPrimitiveTypeInfo<float>, IPrimitiveTypeInfo<double>, IPrimitiveTypeInfo<string>, IPrimitiveTypeInfo<bool>, IPrimitiveTypeInfo<Uri>, IPrimitiveTypeInfo<DateTime>
    {
        /// <summary>
        /// Signed sbyte maps to Int8 and unsigned byte to Uint8; these names are easy to swap by
        /// mistake.
        /// </summary>
        PrimitiveDataType IPrimitiveTypeInfo<sbyte>.EnumOfImpl()
        {
            return PrimitiveDataType.Int8;
        }

        PrimitiveDataType IPrimitiveTypeInfo<byte>.EnumOfImpl()
        {
            return PrimitiveDataType.Uint8;
        }

        PrimitiveDataType IPrimitiveTypeInfo<short>.EnumOfImpl()
        {
            return PrimitiveDataType.Int16;
        }

        PrimitiveDataType IPrimitiveTypeInfo<ushort>.EnumOfImpl()
        {
            return PrimitiveDataType.Uint16;
        }

        PrimitiveDataType IPrimitiveTypeInfo<int>.EnumOfImpl()
        {
            return PrimitiveDataType.Int32;
        }

        PrimitiveDataType IPrimitiveTypeInfo<uint>.EnumOfImpl()
        {
            return PrimitiveDataType.Uint32;
        }

        PrimitiveDataType IPrimitiveTypeInfo<long>.EnumOfImpl()
        {
            return PrimitiveDataType.Int64;
        }

        PrimitiveDataType IPrimitiveTypeInfo<ulong>.EnumOfImpl()
        {
            return PrimitiveDataType.Uint64;
        }

        PrimitiveDataType IPrimitiveTypeInfo<float>.EnumOfImpl()
        {
            return PrimitiveDataType.Float32;
        }

        PrimitiveDataType IPrimitiveTypeInfo<double>.EnumOfImpl()
        {
            return PrimitiveDataType.Float64;
        }

        PrimitiveDataType IPrimitiveTypeInfo<string>.EnumOfImpl()
        {
            return PrimitiveDataType.String;
        }

        PrimitiveDataType IPrimitiveTypeInfo<bool>.EnumOfImpl()
        {
            return PrimitiveDataType.Bool;
        }

        PrimitiveDataType IPrimitiveTypeInfo<Uri>.EnumOfImpl()
        {
            return PrimitiveDataType.Uri;
        }

        PrimitiveDataType IPrimitiveTypeInfo<DateTime>.EnumOfImpl()
        {
            return PrimitiveDataType.DateTime;
        }

        /// <summary>
        /// The name is the enum member name, e.g. int gives "Int32" and DateTime gives "DateTime".
        /// </summary>
        public virtual string NameOf<T>()
        {
            return EnumOf<T>().ToString();
        }

        /// <summary>
        /// For example, EnumOf&lt;long&gt;() reaches IPrimitiveTypeInfo&lt;long&gt;.EnumOfImpl and
        /// returns Int64. A type with no implementation here, such as decimal or char, makes the
        /// cast throw InvalidCastException.
        /// </summary>
        public PrimitiveDataType EnumOf<T>()
        {
            return ((IPrimitiveTypeInfo<T>)this).EnumOfImpl();
        }
    }
}
