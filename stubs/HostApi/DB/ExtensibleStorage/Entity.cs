// Stand-in for the CAD host's extensible storage: Entity, the values of a schema's fields.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Entity : APIObject
    {
        private readonly Dictionary<string, object> m_values;

        /// <summary>An invalid entity, of no schema.</summary>
        public Entity() => m_values = new Dictionary<string, object>();

        public Entity(Schema schema) : this() =>
            Schema = schema ?? throw new Exceptions.ArgumentNullException(new Exceptions.FunctionId(), "schema");

        public Entity(Guid schemaGuid) : this(Schema.Lookup(schemaGuid))
        {
        }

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
            return m_values.TryGetValue(fieldName, out object value) ? (T)value : Empty<T>(Schema.GetField(fieldName));
        }

        /// <summary>Reads a number field (or a list of numbers, or a point) in the given unit; stored values are in internal units.</summary>
        public T Get<T>(Field field, ForgeTypeId unitTypeId) => Get<T>(field.FieldName, unitTypeId);

        public T Get<T>(string fieldName, ForgeTypeId unitTypeId) => (T)Convert(Get<T>(fieldName), unitTypeId, UnitUtils.ConvertFromInternalUnits);

        public void Set<T>(Field field, T value) => Set(field.FieldName, value);

        public void Set<T>(Field field, T value, ForgeTypeId unitTypeId) => Set(field.FieldName, value, unitTypeId);

        public void Set<T>(string fieldName, T value, ForgeTypeId unitTypeId) => Set(fieldName, (T)Convert(value, unitTypeId, UnitUtils.ConvertToInternalUnits));

        /// <summary>Resets the field to its empty value.</summary>
        public void Clear(Field field) => m_values.Remove(field.FieldName);

        /// <summary>The value of a field never set: an invalid entity, an empty array or map, else the type's default.</summary>
        private static T Empty<T>(Field field) => field.ContainerType switch
        {
            ContainerType.Array => (T)Activator.CreateInstance(typeof(List<>).MakeGenericType(field.ValueType)),
            ContainerType.Map => (T)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(field.KeyType, field.ValueType)),
            _ => typeof(T) == typeof(Entity) ? (T)(object)new Entity() : default
        };

        private static object Convert(object value, ForgeTypeId unitTypeId, Func<double, ForgeTypeId, double> convert)
        {
            if (!UnitUtils.IsUnit(unitTypeId)) return value;
            return value switch
            {
                double d => convert(d, unitTypeId),
                XYZ p => new XYZ(convert(p.X, unitTypeId), convert(p.Y, unitTypeId), convert(p.Z, unitTypeId)),
                IList<double> list => list.Select(d => convert(d, unitTypeId)).ToList(),
                _ => value
            };
        }

        public void Set<T>(string fieldName, T value)
        {
            CheckField<T>(fieldName);
            m_values[fieldName] = value;
        }

        private void CheckField<T>(string fieldName)
        {
            Field field = Schema?.GetField(fieldName) ??
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), $"The schema has no field '{fieldName}'.", "fieldName");
            if (field.StoredType != typeof(T))
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), $"The field '{fieldName}' holds {field.StoredType.Name}, not {typeof(T).Name}.", "fieldName");
            }
        }
    }
}
