// Stand-in for the CAD host's extensible storage: SchemaBuilder.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class SchemaBuilder : APIObject
    {
        private readonly Guid m_guid;
        private readonly List<Field> m_fields = new List<Field>();
        private string m_name, m_vendorId, m_documentation;
        private AccessLevel m_read, m_write;

        public SchemaBuilder(Guid guid) => m_guid = guid;

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType) => Add(new Field(fieldName, fieldType));

        /// <summary>An array field: its values are read and written as an <c>IList</c> of the element type.</summary>
        public FieldBuilder AddArrayField(string fieldName, Type fieldType) => Add(new Field(fieldName, fieldType, ContainerType.Array));

        /// <summary>A map field: its values are read and written as an <c>IDictionary</c> of the key and value types.</summary>
        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType) => Add(new Field(fieldName, valueType, ContainerType.Map, keyType));

        private FieldBuilder Add(Field field)
        {
            m_fields.Add(field);
            return new FieldBuilder(field);
        }

        public SchemaBuilder SetApplicationGUID(Guid guid) => this;

        public SchemaBuilder SetDocumentation(string documentation)
        {
            m_documentation = documentation;
            return this;
        }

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

        public Schema Finish() => Schema.Register(new Schema(m_guid, m_name, m_vendorId, m_read, m_write, m_fields) { Documentation = m_documentation });
    }
}
