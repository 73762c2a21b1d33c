/*
 * Wraps a read-only dictionary of complex values keyed by string as a typed map value with
 * settable type info, and estimates its serialized size per entry. A null dictionary or an empty
 * type id is rejected at construction; the dictionary itself is kept, not copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Utility
{
    public class GenericComplexMap<T> : ComplexMapBase, ISizeEstimable where T : ComplexSingleBase
    {
        private string _typeId;
        private IReadOnlyDictionary<string, T> _values;

        private PropertyTypeInfo _typeInfo = Detail.DefaultTypeInfo;

        public GenericComplexMap(string typeId, IReadOnlyDictionary<string,T> values)
        {
            if (String.IsNullOrEmpty(typeId)) throw new ArgumentException("TypeId null or empty.", "typeId");
            _typeId = typeId;
            if (values == null)
                throw new ArgumentNullException("values", "Dictionary cannot be null.");
            _values = values;
        }

        public override string GetTypeid()
        {
            return _typeId;
        }

        public override ComplexSingleBase GetElement(string key)
        {
            T value;
            // A missing key throws KeyNotFoundException rather than returning null.
            if (_values.TryGetValue(key, out value))
            {
                return value;
            }
            
            throw new KeyNotFoundException($"Key '{key}' not found in complex value.");
        }

        public override IReadOnlyList<string> GetKeys()
        {
            // Returns a new snapshot list of the keys on each call.
            return _values.Keys.ToList();
        }

        public override PropertyTypeInfo GetTypeInfo()
        {
            return _typeInfo;
        }

        public void SetTypeInfo(PropertyTypeInfo typeInfo)
        {
            _typeInfo = typeInfo;
        }

        /// <summary>
        /// Unlike the array, there is no base count per element and no 2-byte term for estimable
        /// values. Example: one entry with key ab holding a value estimating 75, under Concrete
        /// type info, gives 4 + 2 + 75 = 81.
        /// </summary>
        public int EstimateSize()
        {
            var assumeAllSameTemplateType = (PolymorphismType.Concrete != GetTypeInfo().Polymorphism);
            int size = 0;

            foreach (var each in _values)
            {
                // Type id only present if polymorphism enabled
                if (assumeAllSameTemplateType)
                {
                    size += 26 + each.Value.GetTypeid().Length;
                }

                // Map key size.
                size += 4 + each.Key.Length;

                var sizeEstimable = each.Value as ISizeEstimable;
                if (sizeEstimable != null)
                {
                    size += sizeEstimable.EstimateSize();
                }
                else
                {
                    size += 100; // "Slop" factor
                }
            }
            return size;
        }
    }
}
