using System.Collections.Generic;

namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.Solid" />
/// </summary>
public interface ISolid : IGeometryObject
{
    /// <summary>
    ///     The edges of this solid model.
    /// </summary>
    IEnumerable<IEdge> Edges { get; }

    /// <summary>
    ///     The faces of this solid model.
    /// </summary>
    IEnumerable<IFace> Faces { get; }

    /// <summary>
    ///     The volume of the Solid object.
    /// </summary>
    double Volume { get; }

    /// <summary>
    ///     Returns the bounding box of the solid model.
    /// </summary>
    /// <returns>The bounding box.</returns>
    IBoundingBoxXYZ GetBoundingBox();
}
