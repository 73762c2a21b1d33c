// Stand-in for the CAD host's managed proxy layer: CoordinationModelLinkOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CoordinationModelLinkOptionsProxy : APIObjectProxy
{
    protected CoordinationModelLinkOptionsProxy() { }
    public CoordinationModelLinkOptionsProxy(void* native) : base(native) { }
    public CoordinationModelLinkOptionsProxy(void* native, bool owned) : base(native, owned) { }
}
