/*
 * Holds one schema's type id and its properties keyed by property id, filled through SetProperties
 * and read by id or as a whole.
 */
using System.Collections.Generic;


namespace Autodesk.AECDM.Schema
{
	/// <summary>
	/// This class represents a schema component.
	/// </summary>
    public class SchemaComponent : ISchemaComponent
    {
        private readonly string _typeid;
		private readonly Dictionary<string, SchemaProperty> _properties = new Dictionary<string, SchemaProperty>();


        public SchemaComponent(string typeid)
        {
            _typeid = typeid;
        }

		public void SetProperties(Dictionary<string, SchemaProperty> properties)
        {
			foreach (var x in properties) {
				// An id already present is skipped, so the first value for a key wins and is never
				// overwritten.
				if (!_properties.ContainsKey(x.Key)) {
					_properties[x.Key] = x.Value;
				}
			}
		}

		public SchemaProperty GetProperty(string id) {
			if (_properties.TryGetValue(id, out var schemaProperty)) {
				return schemaProperty;
			}
			return null;
		}

		public string GetTypeId() => _typeid;

		public Dictionary<string, SchemaProperty> GetProperties()
        {
			// The live internal dictionary is returned, so caller edits change this component.
			return _properties;
		}
	}
}
