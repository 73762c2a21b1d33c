/*
 * Holds a string-keyed set of single complex values, with a typeid and type info fixed at
 * construction. Callers fill it through AddElement and read it back by key or through the key
 * list.
 */
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System.Collections.Generic;
using System.Linq;


namespace Autodesk.AECDM.TraversalAPI
{
    internal class ComponentValueMap : EditableComplexMapBase
    {
        private readonly string _typeid;
        private readonly PropertyTypeInfo _propertyTypeInfo;
        private Dictionary<string, ComplexSingleBase> _keyValues = new Dictionary<string, ComplexSingleBase>();

        public ComponentValueMap(string typeid, Abstractions.PropertyTypeInfo propertyType)
        {
            _typeid = typeid;

            // Only the type info is checked; the typeid may be empty or null.
            if(propertyType == null)
            {
                throw new System.ArgumentNullException(nameof(propertyType));
            }

            _propertyTypeInfo = propertyType;
        }

        public override ComplexSingleBase? GetElement(string key)
        {
            // A missing key gives null instead of a KeyNotFoundException.
            if (!_keyValues.ContainsKey(key))
            {
                return null;
            }
            return _keyValues[key];
        }

        public override IReadOnlyList<string> GetKeys()
        {
            // Returns a new list, so a later AddElement does not change a list already handed out.
            return _keyValues.Keys.ToList();
        }

        public override string GetTypeid()
        {
            return _typeid;
        }

        public override PropertyTypeInfo GetTypeInfo()
        {
            return _propertyTypeInfo;
        }

        public override void AddElement(string key, ComplexSingleBase value)
        {
            // A key that already exists is overwritten, not rejected.
            _keyValues[key] = value;
        }


    };
}
