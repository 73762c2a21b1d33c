// Stand-in for the CAD host's managed proxy layer: FabricationVersionInfoProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FabricationVersionInfoProxy : APIObjectProxy
{
    protected FabricationVersionInfoProxy() { }
    public FabricationVersionInfoProxy(void* native) : base(native) { }
    public FabricationVersionInfoProxy(void* native, bool owned) : base(native, owned) { }
}
