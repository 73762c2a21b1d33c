// Stand-in for the CAD host's managed proxy layer: ElementSlowFilterProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ElementSlowFilterProxy : APIObjectProxy
{
    protected ElementSlowFilterProxy() { }
    public ElementSlowFilterProxy(void* native) : base(native) { }
    public ElementSlowFilterProxy(void* native, bool owned) : base(native, owned) { }
}
