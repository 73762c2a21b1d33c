/*
 * Creates a new native extensible-storage Entity for a wrapped schema and returns it wrapped.
 */
using Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage;
using Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage.Impl;
using Autodesk.Extensions;

namespace Autodesk.Revit.API.Wrappers.Factories.ExtensibleStorage.Impl;

/// <inheritdoc />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class EntityFactory : IEntityFactory
{
    /// <inheritdoc />
    public IEntity Create(ISchema schema)
    {
        Check.IsNotNull(schema, nameof(schema));

        // The schema is unwrapped to its native Schema, which the new native Entity is constructed
        // from.
        var adaptSchema = schema.ToRevit<Autodesk.Revit.DB.ExtensibleStorage.Schema>();

        var entity = new Autodesk.Revit.DB.ExtensibleStorage.Entity(adaptSchema!);

        return new EntityAdapter(entity);
    }
}
