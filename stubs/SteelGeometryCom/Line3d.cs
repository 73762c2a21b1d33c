// Stand-in for the steel host's geometry COM library: a line from an origin along a direction (its length is the direction's).
namespace DSCGEOMCOMLib
{
    public class Line3d : ILine3d, AstSTEELAUTOMATIONLib.ILine3d
    {
        public Point3d Origin { get; } = new Point3dClass();
        public Vector3d Direction { get; } = new Vector3dClass();

        public void CreateFromVectorAndPoint(Point3d inPoint, Vector3d inVect)
        {
            Origin.setFrom(inPoint);
            Direction.setFrom(inVect);
        }

        public void CreateFromPoints(Point3d firstPt, Point3d secondPt)
        {
            Origin.setFrom(firstPt);
            Direction.setFrom(secondPt.Subtract(firstPt));
        }
    }
}
