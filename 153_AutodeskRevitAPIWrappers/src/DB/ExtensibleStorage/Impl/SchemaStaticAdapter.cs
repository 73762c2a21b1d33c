using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage.Impl;

/// <inheritdoc cref="ISchemaStatic" />
[ExcludeFromCodeCoverage]
public class SchemaStaticAdapter : ISchemaStatic
{
    /// <summary>
    /// Returns null when no schema of that id is known in the session.
    /// </summary>
    public ISchema Lookup(Guid schemaId)
    {
        var schema = Schema.Lookup(schemaId);
        return schema is null ? null! : new SchemaAdapter(schema);
    }
}
