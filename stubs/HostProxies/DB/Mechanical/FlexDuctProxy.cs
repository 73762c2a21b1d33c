// Stand-in for the CAD host's managed proxy layer: FlexDuctProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class FlexDuctProxy : ElementProxy
{
    protected FlexDuctProxy() { }
    public FlexDuctProxy(void* native) : base(native) { }
    public FlexDuctProxy(void* native, bool owned) : base(native, owned) { }
}
