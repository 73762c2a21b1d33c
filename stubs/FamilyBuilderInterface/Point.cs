// Stand-in for the family builder's interface library: Point, a point of a part description (global namespace, as the library declares it).
public class Point
{
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
}
