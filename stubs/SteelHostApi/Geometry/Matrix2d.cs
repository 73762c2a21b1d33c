// Stand-in for the steel host's managed API: a 2D placement (origin and axes in a plane).
namespace Autodesk.AdvanceSteel.Geometry
{
    public class Matrix2d
    {
        public Point2d Origin { get; private set; } = new Point2d(0, 0);
        public Vector2d XAxis { get; private set; } = new Vector2d(1, 0);
        public Vector2d YAxis { get; private set; } = new Vector2d(0, 1);

        public Matrix2d SetCoordSystem(Point2d origin, Vector2d xAxis, Vector2d yAxis)
        {
            Origin = origin;
            XAxis = xAxis;
            YAxis = yAxis;
            return this;
        }
    
        public static Matrix2d kIdentity => new Matrix2d();

        public Matrix2d SetToTranslation(Vector2d v) => SetCoordSystem(new Point2d(v.x, v.y), new Vector2d(1, 0), new Vector2d(0, 1));
}
}
