using Autodesk.AECDM.TraversalAPI.Abstractions;
using System;

namespace Autodesk.AECDM.TraversalAPI.Internal
{
    /// <summary>
    /// Each implemented T gives a PrimitiveDataType through an explicit interface method, resolved
    /// by casting to IPrimitiveTypeInfo&lt;T&gt;.
    /// </summary>
    internal interface IPrimitiveTypeInfo<T>
    {
        public string NameOf<U>();
        public PrimitiveDataType EnumOf<U>();
        public PrimitiveDataType EnumOfImpl();
    }

    internal class PrimitiveTypeInfo : IPrimitiveTypeInfo<sbyte>, IPrimitiveTypeInfo<byte>, IPrimitiveTypeInfo<short>, IPrimitiveTypeInfo<ushort>, IPrimitiveTypeInfo<int>, IPrimitiveTypeInfo<uint>, IPrimitiveTypeInfo<long>, IPrimitiveTypeInfo<ulong>, IPrimitiveTypeInfo<float>, IPrimitiveTypeInfo<double>, IPrimitiveTypeInfo<string>, IPrimitiveTypeInfo<bool>, IPrimitiveTypeInfo<Uri>, IPrimitiveTypeInfo<DateTime>
    {
        /// <summary>
        /// Signed sbyte maps to BYTE and unsigned byte to UBYTE; these names are easy to swap by
        /// mistake.
        /// </summary>
        PrimitiveDataType IPrimitiveTypeInfo<sbyte>.EnumOfImpl()
        {
            return PrimitiveDataType.BYTE;
        }

        PrimitiveDataType IPrimitiveTypeInfo<byte>.EnumOfImpl()
        {
            return PrimitiveDataType.UBYTE;
        }

        PrimitiveDataType IPrimitiveTypeInfo<short>.EnumOfImpl()
        {
            return PrimitiveDataType.SHORT;
        }

        PrimitiveDataType IPrimitiveTypeInfo<ushort>.EnumOfImpl()
        {
            return PrimitiveDataType.USHORT;
        }

        PrimitiveDataType IPrimitiveTypeInfo<int>.EnumOfImpl()
        {
            return PrimitiveDataType.INT;
        }

        PrimitiveDataType IPrimitiveTypeInfo<uint>.EnumOfImpl()
        {
            return PrimitiveDataType.UINT;
        }

        PrimitiveDataType IPrimitiveTypeInfo<long>.EnumOfImpl()
        {
            return PrimitiveDataType.LONG;
        }

        PrimitiveDataType IPrimitiveTypeInfo<ulong>.EnumOfImpl()
        {
            return PrimitiveDataType.ULONG;
        }

        PrimitiveDataType IPrimitiveTypeInfo<float>.EnumOfImpl()
        {
            return PrimitiveDataType.FLOAT;
        }

        PrimitiveDataType IPrimitiveTypeInfo<double>.EnumOfImpl()
        {
            return PrimitiveDataType.DOUBLE;
        }

        PrimitiveDataType IPrimitiveTypeInfo<string>.EnumOfImpl()
        {
            return PrimitiveDataType.STRING;
        }

        PrimitiveDataType IPrimitiveTypeInfo<bool>.EnumOfImpl()
        {
            return PrimitiveDataType.BOOLEAN;
        }

        PrimitiveDataType IPrimitiveTypeInfo<Uri>.EnumOfImpl()
        {
            return PrimitiveDataType.URI;
        }

        PrimitiveDataType IPrimitiveTypeInfo<DateTime>.EnumOfImpl()
        {
            return PrimitiveDataType.DATE_TIME;
        }

        /// <summary>
        /// The name is the enum member name, e.g. int gives "INT" and DateTime gives "DATE_TIME".
        /// </summary>
        public virtual string NameOf<T>()
        {
            return EnumOf<T>().ToString();
        }

        /// <summary>
        /// Throws InvalidCastException for any T not listed on this class, such as decimal.
        /// </summary>
        public PrimitiveDataType EnumOf<T>()
        {
            return ((IPrimitiveTypeInfo<T>)this).EnumOfImpl();
        }
    }
}
