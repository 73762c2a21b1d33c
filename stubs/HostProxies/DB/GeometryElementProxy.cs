// Stand-in for the CAD host's managed proxy layer: GeometryElementProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class GeometryElementProxy : GeometryObjectProxy
{
    protected GeometryElementProxy() { }
    public GeometryElementProxy(void* native) : base(native) { }
    public GeometryElementProxy(void* native, bool owned) : base(native, owned) { }
}
