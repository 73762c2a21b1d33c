/*
 * Wraps a native two-dimensional UV bounding box and exposes its corners as UV adapters. Its
 * internal constructor is what FaceAdapter.GetBoundingBox uses to create it.
 */
using Autodesk.Extensions;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IBoundingBoxUV" />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class BoundingBoxUVAdapter : RevitAdapter<Autodesk.Revit.DB.BoundingBoxUV>, IBoundingBoxUV
{
    internal BoundingBoxUVAdapter(Autodesk.Revit.DB.BoundingBoxUV instance) : base(instance) { }

    /// <inheritdoc/>
    public IUV Min
    {
        // Each read builds a new UVAdapter over the current native corner, so two reads return
        // distinct wrapper objects.
        get => new UVAdapter(Instance.Min);
        set
        {
            Check.IsNotNull(value, nameof(value));
            // The wrapper is unwrapped to a native UV before it is assigned to the native box.
            Instance.Min = value.ToRevit<Autodesk.Revit.DB.UV>();
        }
    }

    /// <inheritdoc/>
    public IUV Max
    {
        get => new UVAdapter(Instance.Max);
        set
        {
            Check.IsNotNull(value, nameof(value));
            Instance.Max = value.ToRevit<Autodesk.Revit.DB.UV>();
        }
    }

    /// <inheritdoc/>
    public IUV get_Bounds(int idx)
    {
        var uv = Instance.get_Bounds(idx);
        return new UVAdapter(uv);
    }
}
