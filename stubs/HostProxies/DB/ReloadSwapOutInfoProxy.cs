// Stand-in for the CAD host's managed proxy layer: ReloadSwapOutInfoProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ReloadSwapOutInfoProxy : APIObjectProxy
{
    protected ReloadSwapOutInfoProxy() { }
    public ReloadSwapOutInfoProxy(void* native) : base(native) { }
    public ReloadSwapOutInfoProxy(void* native, bool owned) : base(native, owned) { }
}
