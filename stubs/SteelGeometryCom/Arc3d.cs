// Stand-in for the steel host's geometry COM library: a circular arc through three points.
namespace DSCGEOMCOMLib
{
    public class Arc3d
    {
        public Point3d StartPoint { get; } = new Point3dClass();
        public Point3d EndPoint { get; } = new Point3dClass();
        public Point3d Center { get; } = new Point3dClass();
        public double Radius { get; private set; }

        public void CreateFromPoints(Point3d pStart, Point3d pEnd, Point3d pOnArc)
        {
            StartPoint.setFrom(pStart);
            EndPoint.setFrom(pEnd);
            // Circumcentre of the three points: start + (|b|²(a×b)×a + |a|²b×(a×b)) / (2|a×b|²).
            Vector3d a = pEnd.Subtract(pStart), b = pOnArc.Subtract(pStart), n = a.CrossProduct(b);
            Vector3d t1 = n.CrossProduct(a), t2 = b.CrossProduct(n);
            double k = 2 * n.DotProduct(n);
            t1.Multiply(b.DotProduct(b) / k);
            t2.Multiply(a.DotProduct(a) / k);
            Center.setFrom(pStart);
            Center.Add(t1);
            Center.Add(t2);
            Radius = Center.DistanceTo(pStart);
        }
    }
}
