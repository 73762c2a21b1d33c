// Stand-in for the CAD host's managed proxy layer: FloorProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FloorProxy : HostObjectProxy
{
    protected FloorProxy() { }
    public FloorProxy(void* native) : base(native) { }
    public FloorProxy(void* native, bool owned) : base(native, owned) { }
}
