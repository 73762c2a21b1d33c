// Stand-in for the CAD host's managed proxy layer: OpenOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class OpenOptionsProxy : APIObjectProxy
{
    protected OpenOptionsProxy() { }
    public OpenOptionsProxy(void* native) : base(native) { }
    public OpenOptionsProxy(void* native, bool owned) : base(native, owned) { }
}
