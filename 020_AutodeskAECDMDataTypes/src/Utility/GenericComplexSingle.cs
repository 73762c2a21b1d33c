/*
 * General-purpose complex value: a type id plus a string-keyed property dictionary, filled by
 * AddProperty and read through GetProperty and GetPropertyKeys. Many types here derive from it and
 * call AddProperty in their constructors. EstimateSize walks the properties and sums a size guess
 * for each value by its kind, recursing into nested estimable values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Utility
{
    public class GenericComplexSingle : ComplexSingleBase, ISizeEstimable
    {
        private string _typeId;
        private IDictionary<string, IValue> _values;

        public GenericComplexSingle(string typeId)
            : this(typeId, new Dictionary<string, IValue>()) { }

        private PropertyTypeInfo _typeInfo = Detail.DefaultTypeInfo;

        /// <summary>
        /// The given dictionary is stored itself, so later AddProperty calls write into the
        /// caller's dictionary; Paramrange and Matrix44d pass fresh ones.
        /// </summary>
        public GenericComplexSingle(string typeId, Dictionary<string, IValue> values)
        {
            if (String.IsNullOrEmpty(typeId)) throw new ArgumentException("TypeId null or empty.", "typeId");
            _typeId = typeId;
            _values = values;
        }

        public override string GetTypeid()
        {
            return _typeId;
        }

        public override IValue GetProperty(string key)
        {
            IValue value;
            // A missing key throws KeyNotFoundException instead of returning null.
            if (!_values.TryGetValue(key, out value))
            {
                throw new KeyNotFoundException($"Key '{key}' not found.");
            }
            return value;
        }

        public override IReadOnlyList<string> GetPropertyKeys()
        {
            return _values.Keys.ToList();
        }

        public override PropertyTypeInfo GetTypeInfo()
        {
            return _typeInfo;
        }

        /// <summary>
        /// Transform.AttachAnyOf uses this to leave Concrete, which makes a containing
        /// GenericComplexSingle add this value's type id to its estimate when the value is an
        /// IComplexValue.
        /// </summary>
        public void SetTypeInfo(PropertyTypeInfo typeInfo)
        {
            _typeInfo = typeInfo;
        }

        /// <summary>
        /// Keys must be non-empty; with the default Dictionary, adding an existing key throws
        /// ArgumentException, so each key is set at most once.
        /// </summary>
        public void AddProperty(string key, IValue value)
        {
            if (String.IsNullOrEmpty(key)) throw new ArgumentException("Key null or empty.", "key");
            _values.Add(key, value);
        }

        /// <summary>
        /// Estimate the size of the serialized representation of this class based on the size information of its components.
        /// </summary>
        /// <returns>Estimated size in bytes.</returns>
        public int EstimateSize()
        {
            // Some initial bytes to account for the delimiters.
            int size = 4 * _values.Count;

            // Property values.
            foreach (var each in _values)
            {
                // Property key size.
                size += each.Key.Length;

                // Property value size.
                var sizeEstimable = each.Value as ISizeEstimable;
                if (sizeEstimable != null)
                {
                    // Estimable values are checked first, so nested containers and XYZ values use
                    // their own EstimateSize plus 2. Example: a position key holding a Point3d
                    // gives 4 + 8 + 2 + 75 = 89, before any type id term.
                    size += 2 + sizeEstimable.EstimateSize();

                    // Account for IDs of known types.
                    var complexValue = each.Value as IComplexValue;
                    // This term applies only to estimable values that are also IComplexValue and
                    // have non-Concrete polymorphism.
                    if (complexValue != null && PolymorphismType.Concrete != complexValue.GetTypeInfo().Polymorphism)
                    {
                        size += 26 + complexValue.GetTypeid().Length;
                    }
                }
                else
                {
                    // Non-estimable primitives go to SizeEstimation by kind: arrays and maps add 2
                    // to their estimate, while singles add nothing.
                    var primitiveArray = each.Value as PrimitiveArrayBase;
                    if (primitiveArray != null)
                    {
                        size += 2 + SizeEstimation.EstimateSize(primitiveArray);
                    }
                    else
                    {
                        var primitiveMap = each.Value as PrimitiveMapBase;
                        if (primitiveMap != null)
                        {
                            size += 2 + SizeEstimation.EstimateSize(primitiveMap);
                        }
                        else
                        {
                            var primitiveSingle = each.Value as PrimitiveSingleBase;
                            if (primitiveSingle != null)
                            {
                                size += SizeEstimation.EstimateSize(primitiveSingle);
                            }
                            else
                            {
                                size += 100;  // "Slop factor"
                            }
                        }
                    }
                }
            }

            return size;
        }
    }
}
