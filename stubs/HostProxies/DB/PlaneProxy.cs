// Stand-in for the CAD host's managed proxy layer: PlaneProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class PlaneProxy : APIObjectProxy
{
    protected PlaneProxy() { }
    public PlaneProxy(void* native) : base(native) { }
    public PlaneProxy(void* native, bool owned) : base(native, owned) { }
}
