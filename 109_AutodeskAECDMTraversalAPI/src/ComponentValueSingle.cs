/*
 * Holds the named properties of one complex value, with a typeid and type info fixed at
 * construction. Properties are set one at a time through SetProperty, or replaced together through
 * SetProperties, and read back by key.
 */
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AECDM.TraversalAPI
{
    internal class ComponentValueSingle : EditableComplexSingleBase
    {
        private readonly string _typeid;
        private readonly PropertyTypeInfo _propertyTypeInfo;

        private Dictionary<string, IValue> _properties = new Dictionary<string, IValue>();

        public ComponentValueSingle(string typeid, PropertyTypeInfo propertyType)
        {
            _typeid = typeid;

            if (propertyType == null)
            {
                throw new System.ArgumentNullException(nameof(propertyType));
            }

            _propertyTypeInfo = propertyType;
        }

        public override IReadOnlyList<string> GetPropertyKeys()
        {
            // Returns a new list, so later writes do not change one already returned.
            return _properties.Keys.ToList();
        }

        public override IValue? GetProperty(string key)
        {
            // An absent key gives null rather than throwing.
            if (!_properties.ContainsKey(key))
            {
                return null;
            }
            return _properties[key];
        }

        public override string GetTypeid()
        {
            return _typeid;
        }

        public override PropertyTypeInfo GetTypeInfo()
        {
            return _propertyTypeInfo;
        }

        public override void SetProperty(string key, IValue value)
        {
            // An existing key is overwritten.
            _properties[key] = value;
        }

        public void SetProperties(Dictionary<string, IValue> properties)
        {
            // Takes the caller's dictionary itself, not a copy, and drops any properties set
            // before. Later SetProperty calls write into that same dictionary.
            _properties = properties;
        }
    }
}
