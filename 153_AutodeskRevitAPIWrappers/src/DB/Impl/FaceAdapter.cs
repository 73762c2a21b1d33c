/*
 * Wraps a native face. It converts wrapper UV points to native ones and wraps normals, UV bounds,
 * material ids and triangulated meshes in adapters.
 */
using Autodesk.Extensions;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IFace" />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class FaceAdapter : RevitAdapter<Autodesk.Revit.DB.Face>, IFace
{
    public FaceAdapter(Autodesk.Revit.DB.Face instance) : base(instance)
    {
    }

    /// <inheritdoc />
    public double Area => Instance.Area;

    /// <inheritdoc />
    public IElementId MaterialElementId => new ElementIdAdapter(Instance.MaterialElementId);

    /// <inheritdoc />
    public IXYZ ComputeNormal(IUV point)
    {
        Check.IsNotNull(point, nameof(point));

        // The UV point is unwrapped to a native UV, and the native normal is wrapped in a new
        // XYZAdapter.
        return new XYZAdapter(Instance.ComputeNormal(point.ToRevit<global::Autodesk.Revit.DB.UV>()));
    }

    /// <inheritdoc />
    public IBoundingBoxUV GetBoundingBox()
    {
        // Uses BoundingBoxUVAdapter's internal constructor.
        var boundingBoxUV = Instance.GetBoundingBox();
        return new BoundingBoxUVAdapter(boundingBoxUV);
    }

    /// <inheritdoc />
    public IMesh Triangulate() => new MeshAdapter(Instance.Triangulate());
}
