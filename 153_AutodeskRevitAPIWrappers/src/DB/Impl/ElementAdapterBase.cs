/*
 * Shared base for element wrappers, generic over the native element type so that subclasses can
 * reach their specific native members through Instance. Identity, name, phases and
 * extensible-storage entities pass through to the native element. Ids, bounding boxes and entities
 * are wrapped in adapters, and wrapper arguments are unwrapped before each native call.
 */
using System;
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage;
using Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage.Impl;
using BoundingBoxXYZ = Autodesk.Revit.API.Wrappers.DB.Impl.BoundingBoxXYZAdapter;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IElement" />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class ElementAdapterBase<TRevit> : RevitAdapter<TRevit>, IElement
    where TRevit : Autodesk.Revit.DB.Element
{
    /// <summary>
    /// Turns the element's native document into its wrapper. It is created for each element
    /// adapter, with DocumentAdapter as the factory for the documents it handles.
    /// </summary>
    private readonly AdapterCache<Autodesk.Revit.DB.Document, IDocument> _documentAdapterCache;

    public ElementAdapterBase(TRevit instance) : base(instance)
    {
        // The factory lambda wraps each native document passed to GetOrAdd in a new
        // DocumentAdapter.
        _documentAdapterCache = new AdapterCache<Autodesk.Revit.DB.Document, IDocument>(d => new DocumentAdapter(d));
    }

    /// <inheritdoc />
    public IDocument Document => _documentAdapterCache.GetOrAdd(Instance.Document);

    /// <inheritdoc />
    public IElementId Id => new ElementIdAdapter(Instance.Id);

    /// <inheritdoc />
    public bool IsValidObject => Instance.IsValidObject;

    /// <inheritdoc />
    public string Name
    {
        get => Instance.Name;
        set => Instance.Name = value;
    }

    /// <inheritdoc />
    public string UniqueId => Instance.UniqueId;

    /// <inheritdoc />
    public IBoundingBoxXYZ get_BoundingBox(IView view)
    {
        // A null view is rejected with ArgumentNullException before any unwrapping.
        if (view == null)
        {
            throw new ArgumentNullException(nameof(view));
        }

        // The native method can return null, for example when the element is not shown in that
        // view; null is then returned unwrapped.
        var boundingBox = Instance.get_BoundingBox(view.ToRevit<Autodesk.Revit.DB.View>());
        return boundingBox == null ? null : new BoundingBoxXYZ(boundingBox);
    }

    /// <inheritdoc />
    public Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage.IEntity GetEntity(Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage.ISchema schema)
    {
        // Uses the same null guard as get_BoundingBox; the schema is then unwrapped, and the
        // native entity for it is wrapped in a new EntityAdapter.
        if (schema == null)
        {
            throw new ArgumentNullException(nameof(schema));
        }

        var revitSchema = schema.ToRevit<Autodesk.Revit.DB.ExtensibleStorage.Schema>();

        var entity = Instance.GetEntity(revitSchema!);

        return new EntityAdapter(entity);
    }

    /// <inheritdoc />
    public void SetEntity(Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage.IEntity entity)
    {
        if (entity == null)
        {
            throw new ArgumentNullException(nameof(entity));
        }

        var revitEntity = entity.ToRevit<Autodesk.Revit.DB.ExtensibleStorage.Entity>();

        // The entity is unwrapped and written to the native element; the null-forgiving operator
        // only affects nullability analysis.
        Instance.SetEntity(revitEntity!);
    }

    /// <inheritdoc />
    public bool HasPhases()
    {
        return Instance.HasPhases();
    }

    /// <inheritdoc />
    public IElementId CreatedPhaseId => new ElementIdAdapter(Instance.CreatedPhaseId);

    /// <inheritdoc />
    public IElementId DemolishedPhaseId => new ElementIdAdapter(Instance.DemolishedPhaseId);
}
