/*
 * Builds a schema in steps: each setter returns the builder, so calls can be chained. Finish ends
 * the chain and returns the ISchema, and ISchemaBuilderFactory supplies a builder for a GUID.
 */
using System;

namespace Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage
{
    public interface ISchemaBuilder
        : IRevitAdapter
    {
        ISchemaBuilder AddSimpleField(string fieldName, Type fieldType);
        ISchema Finish();
        ISchemaBuilder SetReadAccessLevel(AccessLevel readAccessLevel);
        ISchemaBuilder SetSchemaName(string schemaName);
        ISchemaBuilder SetVendorId(string vendorId);
        ISchemaBuilder SetWriteAccessLevel(AccessLevel writeAccessLevel);
    }
}
