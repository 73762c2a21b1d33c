// Stand-in for the CAD host's managed proxy layer: FabricationHostedInfoProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FabricationHostedInfoProxy : APIObjectProxy
{
    protected FabricationHostedInfoProxy() { }
    public FabricationHostedInfoProxy(void* native) : base(native) { }
    public FabricationHostedInfoProxy(void* native, bool owned) : base(native, owned) { }
}
