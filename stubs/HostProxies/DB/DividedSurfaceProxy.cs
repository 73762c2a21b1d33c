// Stand-in for the CAD host's managed proxy layer: DividedSurfaceProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class DividedSurfaceProxy : ElementProxy
{
    protected DividedSurfaceProxy() { }
    public DividedSurfaceProxy(void* native) : base(native) { }
    public DividedSurfaceProxy(void* native, bool owned) : base(native, owned) { }
}
