/*
 * Wraps a read-only list of complex values as a typed array value with settable type info, and
 * estimates its serialized size from its elements. Type info starts as the shared Concrete
 * default; any other setting makes EstimateSize count each element's type id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Utility
{
    public class GenericComplexArray<T> : ComplexArrayBase, ISizeEstimable where T : ComplexSingleBase
    {
        private string _typeId;
        private IReadOnlyList<ComplexSingleBase> _values;

        public GenericComplexArray(string typeId, IReadOnlyList<T> values)
        {
            _typeInfo = Detail.DefaultTypeInfo;
            if (String.IsNullOrEmpty(typeId)) throw new ArgumentException("TypeId null or empty.", "typeId");
            _typeId = typeId;
            // The list is stored by reference, not copied, so changes to a mutable source list
            // show through GetElement and GetLength.
            _values = values;
        }

        private PropertyTypeInfo _typeInfo;

        public override string GetTypeid()
        {
            return _typeId;
        }

        public override ComplexSingleBase GetElement(int index)
        {
            // A negative or too large index throws IndexOutOfRangeException before the list is
            // read.
            if (index < 0 || index >= _values.Count)
            {
                throw new IndexOutOfRangeException($"Index '{index}' is out of range.");
            }

            return _values[index];
        }

        public override int GetLength()
        {
            return _values.Count;
        }

        public override PropertyTypeInfo GetTypeInfo()
        {
            return _typeInfo;
        }

        public void SetTypeInfo(PropertyTypeInfo typeInfo)
        {
            _typeInfo = typeInfo;
        }

        public int EstimateSize()
        {
            // Example: two elements each estimating 10 under Concrete give 2 + 2 * (2 + 10) = 26;
            // under any other polymorphism, each element also adds 26 plus its type id length.
            var assumeAllSameTemplateType = (PolymorphismType.Concrete != GetTypeInfo().Polymorphism);
            
            // Some initial bytes to account for the delimiters.
            int size = _values.Count;

            foreach (var complexValue in _values)
            {
                if (assumeAllSameTemplateType)
                {
                    size += 26 + complexValue.GetTypeid().Length;
                }
                var sizeEstimable = complexValue as ISizeEstimable;
                if(sizeEstimable != null)
                {
                    size += 2 + sizeEstimable.EstimateSize();
                }
                else
                {
                    size += 100; // "Slop" Factor
                }
            }
            return size;
        }
    }
}
