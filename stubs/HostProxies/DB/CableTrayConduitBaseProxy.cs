// Stand-in for the CAD host's managed proxy layer: CableTrayConduitBaseProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CableTrayConduitBaseProxy : ElementProxy
{
    protected CableTrayConduitBaseProxy() { }
    public CableTrayConduitBaseProxy(void* native) : base(native) { }
    public CableTrayConduitBaseProxy(void* native, bool owned) : base(native, owned) { }
}
