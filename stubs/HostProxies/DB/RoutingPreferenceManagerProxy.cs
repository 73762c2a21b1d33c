// Stand-in for the CAD host's managed proxy layer: RoutingPreferenceManagerProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class RoutingPreferenceManagerProxy : APIObjectProxy
{
    protected RoutingPreferenceManagerProxy() { }
    public RoutingPreferenceManagerProxy(void* native) : base(native) { }
    public RoutingPreferenceManagerProxy(void* native, bool owned) : base(native, owned) { }
}
