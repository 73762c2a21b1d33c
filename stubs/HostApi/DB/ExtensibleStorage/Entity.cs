// Stand-in for the CAD host's extensible storage: Entity, the values of a schema's fields.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Entity : APIObject
    {
        private readonly Dictionary<string, object> m_values;

        /// <summary>An invalid entity, of no schema.</summary>
        public Entity() => m_values = new Dictionary<string, object>();

        public Entity(Schema schema) : this() =>
            Schema = schema ?? throw new Exceptions.ArgumentNullException(new Exceptions.FunctionId(), "schema");

        internal Entity(Entity source)
        {
            Schema = source.Schema;
            m_values = new Dictionary<string, object>(source.m_values);
        }

        public Schema Schema { get; }

        public Guid SchemaGUID => Schema?.GUID ?? Guid.Empty;

        public bool IsValid() => Schema != null;

        public T Get<T>(Field field) => Get<T>(field.FieldName);

        public T Get<T>(string fieldName)
        {
            CheckField<T>(fieldName);
            return m_values.TryGetValue(fieldName, out object value) ? (T)value : default;
        }

        public void Set<T>(Field field, T value) => Set(field.FieldName, value);

        public void Set<T>(string fieldName, T value)
        {
            CheckField<T>(fieldName);
            m_values[fieldName] = value;
        }

        private void CheckField<T>(string fieldName)
        {
            Field field = Schema?.GetField(fieldName) ??
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), $"The schema has no field '{fieldName}'.", "fieldName");
            if (field.ValueType != typeof(T))
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), $"The field '{fieldName}' holds {field.ValueType.Name}, not {typeof(T).Name}.", "fieldName");
            }
        }
    }
}
