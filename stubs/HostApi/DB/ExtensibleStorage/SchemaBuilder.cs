// Stand-in for the CAD host's extensible storage: SchemaBuilder.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class SchemaBuilder : APIObject
    {
        private readonly Guid m_guid;
        private readonly List<Field> m_fields = new List<Field>();
        private string m_name, m_vendorId;
        private AccessLevel m_read, m_write;

        public SchemaBuilder(Guid guid) => m_guid = guid;

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            var field = new Field(fieldName, fieldType);
            m_fields.Add(field);
            return new FieldBuilder(field);
        }

        /// <summary>An array field: its values are read and written as an <c>IList</c> of the element type.</summary>
        public FieldBuilder AddArrayField(string fieldName, Type fieldType) =>
            AddSimpleField(fieldName, typeof(IList<>).MakeGenericType(fieldType));

        public SchemaBuilder SetSchemaName(string schemaName)
        {
            m_name = schemaName;
            return this;
        }

        public SchemaBuilder SetVendorId(string vendorId)
        {
            m_vendorId = vendorId;
            return this;
        }

        public SchemaBuilder SetReadAccessLevel(AccessLevel readAccessLevel)
        {
            m_read = readAccessLevel;
            return this;
        }

        public SchemaBuilder SetWriteAccessLevel(AccessLevel writeAccessLevel)
        {
            m_write = writeAccessLevel;
            return this;
        }

        public Schema Finish() => Schema.Register(new Schema(m_guid, m_name, m_vendorId, m_read, m_write, m_fields));
    }
}
