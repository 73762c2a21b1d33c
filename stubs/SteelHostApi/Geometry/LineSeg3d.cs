// Stand-in for the steel host's managed API: a line segment between two points.
namespace Autodesk.AdvanceSteel.Geometry
{
    /// <summary>
    /// The inherited IntersectWith overloads that take a ref point treat the segment as an
    /// unbounded line. The host's segment gives only points lying on it.
    /// </summary>
    public class LineSeg3d : Line3d
    {
        public LineSeg3d(Point3d start, Point3d end) : base(start, end)
        {
            StartPoint = new Point3d(start);
            EndPoint = new Point3d(end);
        }

        public Point3d StartPoint { get; }
        public Point3d EndPoint { get; }

        public override EntityType GetType() => EntityType.kLineSegment;

        public override bool HasStartPoint(out Point3d start)
        {
            start = new Point3d(StartPoint);
            return true;
        }

        public override bool HasEndPoint(out Point3d end)
        {
            end = new Point3d(EndPoint);
            return true;
        }

        public override Point3d GetClosestPointTo(Point3d p)
        {
            Vector3d seg = EndPoint.Subtract(StartPoint);
            double len2 = seg.DotProduct(seg);
            double t = len2 == 0 ? 0 : System.Math.Max(0, System.Math.Min(1, p.Subtract(StartPoint).DotProduct(seg) / len2));
            return new Point3d(StartPoint).Add(seg.Multiply(t));
        }
    }
}
