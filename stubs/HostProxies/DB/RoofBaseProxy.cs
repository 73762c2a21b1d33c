// Stand-in for the CAD host's managed proxy layer: RoofBaseProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class RoofBaseProxy : HostObjectProxy
{
    protected RoofBaseProxy() { }
    public RoofBaseProxy(void* native) : base(native) { }
    public RoofBaseProxy(void* native, bool owned) : base(native, owned) { }
}
