/*
 * A mutable planar point holding X and Y coordinates as doubles.
 */
namespace Autodesk.Revit.FCC.FormaConnected;

public sealed class Point2
{
    public double X { get; set; }

    public double Y { get; set; }
}
