/*
 * Wraps a list of one primitive type in a read-only view. It reports the data type and typeid
 * derived from T, unless a caller-supplied alternative typeid takes its place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.AECDM.TraversalAPI.Internal;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.TraversalAPI
{
    public class PrimitiveArray<T> : PrimitiveArrayBase
    {
        /// <summary>
        /// Computed once per closed type. If T has no mapping, the first use of that type throws
        /// TypeInitializationException.
        /// </summary>
        private static readonly string _typeId = new PrimitiveTypeInfo().NameOf<T>();
        private static readonly PrimitiveDataType _primitiveDataType = new PrimitiveTypeInfo().EnumOf<T>();

        private IReadOnlyList<T> Value;
        private string? _altTypeId = null;

        public PrimitiveArray(string? altTypeId, IList<T> value)
        {
            // The view wraps the given list without copying it, so later changes to that list
            // still show through.
            Value = new ReadOnlyCollection<T>(value);
            _altTypeId = altTypeId;
        }

        public PrimitiveArray(IList<T> value) : this(null, value)
        {
        }

        public override IReadOnlyList<U> GetValue<U>()
        {
            // The cast succeeds for U equal to T, or, by covariance, for a reference base type of
            // T. Any other U throws InvalidCastException.
            return (IReadOnlyList<U>)Value;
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
