// Stand-in for the family builder's interface library: Vector, a direction of a part description.
public class Vector
{
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
}
