/*
 * Holds a string-keyed dictionary of one primitive type. It reports the data type and typeid
 * derived from T, unless a caller-supplied alternative typeid takes its place.
 */
using System;
using System.Collections.Generic;
using Autodesk.AECDM.TraversalAPI.Internal;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.TraversalAPI
{
    public class PrimitiveMap<T> : PrimitiveMapBase
    {
        private static readonly string _typeId = new PrimitiveTypeInfo().NameOf<T>();
        private static readonly PrimitiveDataType _primitiveDataType = new PrimitiveTypeInfo().EnumOf<T>();

        private IReadOnlyDictionary<string, T> Value;
        private string? _altTypeId = null;

        public PrimitiveMap(string? altTypeId, IReadOnlyDictionary<string, T> value)
        {
            _altTypeId = altTypeId;
            // Stored as given, not copied, so the caller's later changes are visible here.
            Value = value;
        }

        public PrimitiveMap(IReadOnlyDictionary<string, T> value) : this(null, value)
        {
        }

        public override IReadOnlyDictionary<string, U> GetValue<U>()
        {
            // IReadOnlyDictionary is invariant in its value type, so in practice this cast
            // succeeds only when U equals T. Any other U throws InvalidCastException.
            return (IReadOnlyDictionary<string, U>)Value;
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
