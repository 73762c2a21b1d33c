// Stand-in for the CAD host's managed proxy layer: InternalOriginProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class InternalOriginProxy : ElementProxy
{
    protected InternalOriginProxy() { }
    public InternalOriginProxy(void* native) : base(native) { }
    public InternalOriginProxy(void* native, bool owned) : base(native, owned) { }
}
