/*
 * Wraps a Revit Solid, exposing its volume, its bounding box, and its edges and faces as wrapped
 * objects.
 */
using System.Diagnostics.CodeAnalysis;

using Autodesk.Revit.API.Wrappers.Helpers;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class SolidAdapter(Solid instance) : GeometryObjectAdapter<Solid>(instance), ISolid
{
    public IBoundingBoxXYZ GetBoundingBox() => new BoundingBoxXYZAdapter(Instance.GetBoundingBox());

    public double Volume => Instance.Volume;

    /// <summary>
    /// Edges and Faces are lazy sequences; each enumeration casts the untyped Revit arrays and
    /// wraps every item again.
    /// </summary>
    public IEnumerable<IEdge> Edges => Instance.Edges.Cast<Edge>().Select(x => new EdgeAdapter(x));

    public IEnumerable<IFace> Faces => Instance.Faces.Cast<Face>().Select(x => new FaceAdapter(x));
}
