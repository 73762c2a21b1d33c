// Stand-in for the steel host's modelling API: a point object in the model.
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Modelling
{
    public class UserDefinedPoint : Autodesk.AdvanceSteel.ConstructionTypes.ActiveConstructionElement
    {
        public UserDefinedPoint(Point3d point)
        {
            Point = new Point3d(point);
        }

        public Point3d Point { get; set; }

        public override eObjectType Type() => eObjectType.kUserDefinedPoint;

        public override string ToString() => "UserDefinedPoint " + Point;
    }
}
