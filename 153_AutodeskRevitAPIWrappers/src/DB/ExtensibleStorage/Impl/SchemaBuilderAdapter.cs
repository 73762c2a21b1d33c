/*
 * Builds an extensible-storage schema through a wrapped host SchemaBuilder: the name, vendor id,
 * access levels and simple fields go straight to the host builder, and Finish wraps the host's
 * result in a new SchemaAdapter. Access levels arrive as the wrapper's own AccessLevel enum and
 * pass through Convert before they reach the host.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.Helpers;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage.Impl;

/// <summary>
/// Each setter changes the wrapped builder and returns this adapter, so calls can be chained.
/// </summary>
[ExcludeFromCodeCoverage]
public class SchemaBuilderAdapter(SchemaBuilder instance) : RevitAdapter<SchemaBuilder>(instance), ISchemaBuilder
{
    /// <inheritdoc />
    public ISchemaBuilder AddSimpleField(string fieldName, Type fieldType)
    {
        Instance.AddSimpleField(fieldName, fieldType);
        return this;
    }

    /// <inheritdoc />
    public ISchema Finish() => new SchemaAdapter(Instance.Finish());

    /// <inheritdoc />
    public ISchemaBuilder SetReadAccessLevel(DB.ExtensibleStorage.AccessLevel readAccessLevel)
    {
        // Convert maps the wrapper enum to the host enum, so the host setter never receives the
        // wrapper type.
        Instance.SetReadAccessLevel(Convert(readAccessLevel));
        return this;
    }

    /// <inheritdoc />
    public ISchemaBuilder SetSchemaName(string schemaName)
    {
        Instance.SetSchemaName(schemaName);
        return this;
    }

    /// <inheritdoc />
    public ISchemaBuilder SetVendorId(string vendorId)
    {
        Instance.SetVendorId(vendorId);
        return this;
    }

    /// <inheritdoc />
    public ISchemaBuilder SetWriteAccessLevel(DB.ExtensibleStorage.AccessLevel writeAccessLevel)
    {
        Instance.SetWriteAccessLevel(Convert(writeAccessLevel));
        return this;
    }

    /// <summary>
    /// Delegates to EnumConverter with the wrapper enum as the source type and the host enum as the
    /// target type; both access-level setters share this step.
    /// </summary>
    private static Autodesk.Revit.DB.ExtensibleStorage.AccessLevel Convert(DB.ExtensibleStorage.AccessLevel level) =>
        EnumConverter.Convert<DB.ExtensibleStorage.AccessLevel, Autodesk.Revit.DB.ExtensibleStorage.AccessLevel>(level);
}
