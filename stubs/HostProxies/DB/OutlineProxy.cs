// Stand-in for the CAD host's managed proxy layer: OutlineProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class OutlineProxy : APIObjectProxy
{
    protected OutlineProxy() { }
    public OutlineProxy(void* native) : base(native) { }
    public OutlineProxy(void* native, bool owned) : base(native, owned) { }
}
