using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage.Impl;

/// <inheritdoc cref="ISchema" />
[ExcludeFromCodeCoverage]
public class SchemaAdapter(Schema instance) : RevitAdapter<Schema>(instance), ISchema
{
    /// <inheritdoc />
    public Guid GUID => Instance.GUID;

    /// <summary>
    /// Returns null when the schema has no field of that name.
    /// </summary>
    public IField GetField(string name)
    {
        var field = Instance.GetField(name);
        return field is null ? null! : new FieldAdapter(field);
    }
}
