/*
 * Starts a native extensible-storage SchemaBuilder for the given GUID and returns it wrapped in a
 * SchemaBuilderAdapter.
 */
using Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage;
using Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage.Impl;

namespace Autodesk.Revit.API.Wrappers.Factories.ExtensibleStorage.Impl;

/// <inheritdoc />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class SchemaBuilderFactory : ISchemaBuilderFactory
{
    /// <inheritdoc />
    public ISchemaBuilder Create(Guid guid)
    {
        // The GUID is passed on unchanged.
        var schemaBuilder = new Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder(guid);

        return new SchemaBuilderAdapter(schemaBuilder);
    }
}
