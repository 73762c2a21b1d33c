// Stand-in for the family builder's interface library: Matrix, a part's placement: origin and axes; the identity when not given.
public class Matrix
{
    public Point Origin { get; set; } = new Point();
    public Vector XAxis { get; set; } = new Vector { X = 1 };
    public Vector YAxis { get; set; } = new Vector { Y = 1 };
    public Vector ZAxis { get; set; } = new Vector { Z = 1 };

    public void GetCoordinateSystem(out Point origin, out Vector xAxis, out Vector yAxis, out Vector zAxis)
    {
        origin = Origin;
        xAxis = XAxis;
        yAxis = YAxis;
        zAxis = ZAxis;
    }
}
