// Stand-in for the CAD host's data-model API: IntersectionResult, a point found on a curve with its parameter and distance.
namespace Autodesk.Revit.DB
{
    public class IntersectionResult : APIObject
    {
        public IntersectionResult(XYZ point, double parameter, double distance)
        {
            XYZPoint = point;
            Parameter = parameter;
            Distance = distance;
        }

        public IntersectionResult(XYZ point, UV uvPoint, double distance) : this(point, 0, distance) => UVPoint = uvPoint;

        public XYZ XYZPoint { get; }

        public UV UVPoint { get; }

        public double Parameter { get; }

        public double Distance { get; }
    }
}
