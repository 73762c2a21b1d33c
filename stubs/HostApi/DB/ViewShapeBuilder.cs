// Stand-in for the CAD host's data-model API: ViewShapeBuilder, the curves and points of a direct shape type for one kind of view.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ViewShapeBuilder : APIObject
    {
        public ViewShapeBuilder(DirectShapeTargetViewType targetViewType) => TargetViewType = targetViewType;

        public DirectShapeTargetViewType TargetViewType { get; }

        internal List<GeometryObject> Geometry { get; } = new List<GeometryObject>();

        public void AddCurve(Curve curve) => Geometry.Add(curve ?? throw new Exceptions.ArgumentNullException("curve"));

        public void AddPoint(Point point) => Geometry.Add(point ?? throw new Exceptions.ArgumentNullException("point"));
    }
}
