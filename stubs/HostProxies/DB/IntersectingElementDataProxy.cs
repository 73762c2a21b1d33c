// Stand-in for the CAD host's managed proxy layer: IntersectingElementDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class IntersectingElementDataProxy : APIObjectProxy
{
    protected IntersectingElementDataProxy() { }
    public IntersectingElementDataProxy(void* native) : base(native) { }
    public IntersectingElementDataProxy(void* native, bool owned) : base(native, owned) { }
}
