// Stand-in for the CAD host's managed proxy layer: CableTrayConduitRunBaseProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CableTrayConduitRunBaseProxy : ElementProxy
{
    protected CableTrayConduitRunBaseProxy() { }
    public CableTrayConduitRunBaseProxy(void* native) : base(native) { }
    public CableTrayConduitRunBaseProxy(void* native, bool owned) : base(native, owned) { }
}
