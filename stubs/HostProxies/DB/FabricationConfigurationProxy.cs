// Stand-in for the CAD host's managed proxy layer: FabricationConfigurationProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FabricationConfigurationProxy : ElementProxy
{
    protected FabricationConfigurationProxy() { }
    public FabricationConfigurationProxy(void* native) : base(native) { }
    public FabricationConfigurationProxy(void* native, bool owned) : base(native, owned) { }
}
