/*
 * Reads and writes extensible-storage values on a wrapped host Entity. Get takes a field wrapper,
 * which it checks and unwraps to the host Field, while Set takes a plain field name and forwards
 * the value unchanged, so the two methods name a field in different ways.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage.Impl;

/// <inheritdoc cref="IEntity" />
[ExcludeFromCodeCoverage]
public class EntityAdapter(Entity instance) : RevitAdapter<Entity>(instance), IEntity
{
    /// <inheritdoc />
    public Guid SchemaGUID => Instance.SchemaGUID;

    /// <inheritdoc />
    public FieldType Get<FieldType>(IField field)
    {
        Check.IsNotNull(field);
        return Instance.Get<FieldType>(field.ToRevit<Field>());
    }

    /// <inheritdoc />
    public void Set<FieldType>(string fieldName, FieldType value) => Instance.Set(fieldName, value);
}
