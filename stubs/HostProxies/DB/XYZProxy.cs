// Stand-in for the CAD host's managed proxy layer: XYZProxy, the proxy side of a point or vector (a plain value).
namespace Autodesk.Revit.Proxy.DB;

public sealed class XYZProxy
{
    public XYZProxy(double x, double y, double z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public double X { get; }

    public double Y { get; }

    public double Z { get; }
}
