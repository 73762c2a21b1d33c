/*
 * Forwards geometry appended through wrapper objects to the wrapped native DirectShape.
 */
using Autodesk.Extensions;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <inheritdoc cref="IDirectShape" />
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class DirectShapeAdapter : RevitAdapter<Autodesk.Revit.DB.DirectShape>, IDirectShape
{
    /// <inheritdoc />
    public DirectShapeAdapter(Autodesk.Revit.DB.DirectShape instance)
        : base(instance)
    { }

    /// <inheritdoc />
    public void AppendShape(IList<IGeometryObject> pGeomArr)
    {
        Check.IsNotNull(pGeomArr, nameof(pGeomArr));

        // Each wrapper is unwrapped to its native GeometryObject in list order, and the resulting
        // list is passed to the native AppendShape.
        Instance.AppendShape((IList<Autodesk.Revit.DB.GeometryObject>)pGeomArr.Select((x) => x.ToRevit<Autodesk.Revit.DB.GeometryObject>()).ToList());
    }
}
