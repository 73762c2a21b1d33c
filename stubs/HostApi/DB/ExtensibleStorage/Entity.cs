// Stand-in for the CAD host's extensible storage: Entity, the values of a schema's fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>
    /// Keeps a schema's field values in a dictionary by field name: values set in code stay as
    /// given, while values read from a model file stay JSON nodes until Get turns them into the
    /// field's type through FromJson, and ToJson turns both back. Every Get and Set first has
    /// CheckField confirm that the field exists and that T is its stored type, which is an IList or
    /// IDictionary for arrays and maps. The schema is found by GUID on first use, so it must be
    /// registered before a loaded entity is read.
    /// </summary>
    public class Entity : APIObject
    {
        private readonly Dictionary<string, object> m_values;

        /// <summary>An invalid entity, of no schema.</summary>
        public Entity() => m_values = new Dictionary<string, object>();

        public Entity(Schema schema) : this()
        {
            m_schema = schema ?? throw new Exceptions.ArgumentNullException(new Exceptions.FunctionId(), "schema");
            m_schemaGuid = schema.GUID;
        }

        public Entity(Guid schemaGuid) : this(Schema.Lookup(schemaGuid))
        {
        }

        /// <summary>An entity a model file holds: its schema is the one an add-in builds with the GUID, its values are read from the JSON as asked for.</summary>
        internal Entity(Guid schemaGuid, JsonObject values)
        {
            m_schemaGuid = schemaGuid;
            m_values = values.ToDictionary(p => p.Key, p => (object)p.Value);
        }

        internal Entity(Entity source)
        {
            (m_schema, m_schemaGuid) = (source.m_schema, source.m_schemaGuid);
            m_values = new Dictionary<string, object>(source.m_values);
        }

        private Schema m_schema;
        private readonly Guid m_schemaGuid;

        public Schema Schema => m_schema ??= Schema.Lookup(m_schemaGuid);

        public Guid SchemaGUID => m_schemaGuid;

        public bool IsValid() => Schema != null;

        public T Get<T>(Field field) => Get<T>(field.FieldName);

        public T Get<T>(string fieldName)
        {
            CheckField<T>(fieldName);
            return m_values.TryGetValue(fieldName, out object value) ? (T)(value is JsonNode json ? FromJson(json, Schema.GetField(fieldName)) : value)
                : Empty<T>(Schema.GetField(fieldName));
        }

        /// <summary>The fields as a model file holds them: ids as numbers, points as [x, y, z], sub-entities as objects.</summary>
        internal JsonObject ToJson() => new JsonObject(m_values.Select(p => new KeyValuePair<string, JsonNode>(p.Key, ToJson(p.Value))));

        public override string ToString() => ToJson().ToJsonString(ModelFile.Options);

        private static JsonNode ToJson(object value) => value switch
        {
            JsonNode json => json.DeepClone(),
            Entity entity => entity.ToJson(),
            ElementId id => id.Value,
            XYZ p => new JsonArray(p.X, p.Y, p.Z),
            System.Collections.IDictionary map => new JsonObject(map.Keys.Cast<object>().Select(k =>
                new KeyValuePair<string, JsonNode>(ToJson(k).ToJsonString().Trim('"'), ToJson(map[k])))),
            System.Collections.IEnumerable list and not string => new JsonArray(list.Cast<object>().Select(ToJson).ToArray()),
            _ => JsonSerializer.SerializeToNode(value)
        };

        private static object FromJson(JsonNode json, Field field)
        {
            object One(JsonNode n, Type type) => type == typeof(Entity) ? new Entity(field.SubSchemaGUID, n.AsObject())
                : type == typeof(ElementId) ? new ElementId((long)n) : type == typeof(XYZ) ? new XYZ((double)n[0], (double)n[1], (double)n[2]) : n.Deserialize(type);
            if (field.ContainerType == ContainerType.Array)
            {
                var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(field.ValueType));
                foreach (JsonNode n in json.AsArray()) list.Add(One(n, field.ValueType));
                return list;
            }
            if (field.ContainerType == ContainerType.Map)
            {
                var map = (System.Collections.IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(field.KeyType, field.ValueType));
                foreach (var (k, n) in json.AsObject())
                    map.Add(One(field.KeyType == typeof(string) || field.KeyType == typeof(Guid) ? JsonValue.Create(k) : JsonNode.Parse(k), field.KeyType), One(n, field.ValueType));
                return map;
            }
            return One(json, field.ValueType);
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
            // In this stub, a unit id that names no unit leaves the value unconverted, and the
            // field's spec is never checked; the host instead throws an ArgumentException for a
            // unit that does not suit the field.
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
