// Stand-in for the CAD host's extensible storage: Schema, kept in memory for the session.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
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
