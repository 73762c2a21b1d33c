// Stand-in for the CAD host's managed proxy layer: UVProxy, the proxy side of a 2D point (a plain value).
namespace Autodesk.Revit.Proxy.DB;

public sealed class UVProxy
{
    public UVProxy(double u, double v)
    {
        U = u;
        V = v;
    }

    public double U { get; }

    public double V { get; }
}
