/*
 * Holds one primitive value together with the data type and typeid derived from T. The enum and
 * date cases built elsewhere replace the typeid through a caller-supplied alternative.
 */
using System;
using Autodesk.AECDM.TraversalAPI.Internal;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.TraversalAPI
{
    public class PrimitiveSingle<T> : PrimitiveSingleBase
    {
        private static readonly string _typeId = new PrimitiveTypeInfo().NameOf<T>();
        private static readonly PrimitiveDataType _primitiveDataType = new PrimitiveTypeInfo().EnumOf<T>();

        private ValueHolder<T> Value;
        private string? _altTypeId = null;

        public PrimitiveSingle(string? altTypeId, T value)
        {
            Value = new ValueHolder<T>(value);
            _altTypeId = altTypeId;
        }

        public PrimitiveSingle(T value) : this(null, value)
        {
        }

        public override U GetValue<U>()
        {
            // Casting through object to the covariant holder lets U be T, or a reference base type
            // of T. A mismatched U throws InvalidCastException, and a stored null passes through
            // despite the ! operator.
            return ((IValueHolder<U>)(object)Value).Get()!;
        }

        public override PrimitiveDataType GetPrimitiveType()
        {
            return _primitiveDataType;
        }

        public override string GetTypeid()
        {
            return _altTypeId ?? _typeId ?? throw new NotImplementedException();
        }
    }
}
