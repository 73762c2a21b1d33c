// Stand-in for the CAD host's data-model API: Point, a point geometry object.
namespace Autodesk.Revit.DB
{
    public class Point : GeometryObject
    {
        private Point(XYZ coord) => Coord = coord;

        public XYZ Coord { get; }

        public static Point Create(XYZ coord) => new Point(coord ?? throw new Exceptions.ArgumentNullException("coord"));
    }
}
