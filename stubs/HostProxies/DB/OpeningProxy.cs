// Stand-in for the CAD host's managed proxy layer: OpeningProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class OpeningProxy : ElementProxy
{
    protected OpeningProxy() { }
    public OpeningProxy(void* native) : base(native) { }
    public OpeningProxy(void* native, bool owned) : base(native, owned) { }
}
