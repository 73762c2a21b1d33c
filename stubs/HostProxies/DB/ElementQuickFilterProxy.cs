// Stand-in for the CAD host's managed proxy layer: ElementQuickFilterProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ElementQuickFilterProxy : APIObjectProxy
{
    protected ElementQuickFilterProxy() { }
    public ElementQuickFilterProxy(void* native) : base(native) { }
    public ElementQuickFilterProxy(void* native, bool owned) : base(native, owned) { }
}
