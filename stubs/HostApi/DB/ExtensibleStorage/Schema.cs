// Stand-in for the CAD host's extensible storage: Schema, kept in memory for the session.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>
    /// Holds every registered schema in one static dictionary keyed by GUID, which Lookup, Entity
    /// and the model-file reader share for the whole process. Register throws on a GUID already
    /// present, while Read skips it, so a file's copy never replaces a schema built in code. Read
    /// rebuilds what ToJson writes, resolving field types by their full names.
    /// </summary>
    public class Schema : APIObject
    {
        private static readonly Dictionary<Guid, Schema> s_schemas = new Dictionary<Guid, Schema>();
        private readonly List<Field> m_fields;

        internal Schema(Guid guid, string name, string vendorId, AccessLevel read, AccessLevel write, IEnumerable<Field> fields)
        {
            GUID = guid;
            SchemaName = name;
            VendorId = vendorId;
            ReadAccessLevel = read;
            WriteAccessLevel = write;
            m_fields = fields.ToList();
            foreach (Field field in m_fields)
                field.Schema = this;
        }

        public string Documentation { get; internal set; }

        public IList<Field> ListFields() => new List<Field>(m_fields);

        public Guid GUID { get; }

        public string SchemaName { get; }

        public string VendorId { get; }

        public AccessLevel ReadAccessLevel { get; }

        public AccessLevel WriteAccessLevel { get; }

        public static Schema Lookup(Guid guid) => s_schemas.TryGetValue(guid, out Schema schema) ? schema : null;

        public Field GetField(string name) => m_fields.FirstOrDefault(f => f.FieldName == name);

        /// <summary>The schema as a model file holds it beside the entities (the host keeps the schemas in the model).</summary>
        internal JsonObject ToJson() => new JsonObject
        {
            ["name"] = SchemaName, ["vendorId"] = VendorId, ["documentation"] = Documentation, ["read"] = ReadAccessLevel.ToString(), ["write"] = WriteAccessLevel.ToString(),
            ["fields"] = new JsonObject(m_fields.Select(f => new KeyValuePair<string, JsonNode>(f.FieldName, new JsonObject
            {
                ["type"] = f.ValueType.FullName, ["container"] = f.ContainerType.ToString(), ["keyType"] = f.KeyType?.FullName,
                ["subSchema"] = f.SubSchemaGUID == Guid.Empty ? null : f.SubSchemaGUID.ToString(), ["spec"] = f.Spec?.TypeId
            })))
        };

        /// <summary>Registers a schema that a model file holds, unless the session has one of its GUID already.</summary>
        internal static void Read(Guid guid, JsonObject json)
        {
            if (Lookup(guid) != null) return;
            Type TypeOf(JsonNode name) => name == null ? null : typeof(Schema).Assembly.GetType((string)name) ?? Type.GetType((string)name);
            Register(new Schema(guid, (string)json["name"], (string)json["vendorId"], Enum.Parse<AccessLevel>((string)json["read"]), Enum.Parse<AccessLevel>((string)json["write"]),
                json["fields"].AsObject().Select(f => new Field(f.Key, TypeOf(f.Value["type"]), Enum.Parse<ContainerType>((string)f.Value["container"]), TypeOf(f.Value["keyType"]))
                {
                    SubSchemaGUID = f.Value["subSchema"] is JsonNode sub ? Guid.Parse((string)sub) : Guid.Empty,
                    Spec = f.Value["spec"] is JsonNode spec ? new ForgeTypeId((string)spec) : null
                })) { Documentation = (string)json["documentation"] });
        }

        internal static Schema Register(Schema schema)
        {
            if (s_schemas.ContainsKey(schema.GUID))
            {
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "A schema with this GUID exists already.");
            }

            return s_schemas[schema.GUID] = schema;
        }
    }
}
