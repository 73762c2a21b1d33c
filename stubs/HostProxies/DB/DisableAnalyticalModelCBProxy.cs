// Stand-in for the CAD host's managed proxy layer: DisableAnalyticalModelCBProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class DisableAnalyticalModelCBProxy : APIObjectProxy
{
    protected DisableAnalyticalModelCBProxy() { }
    public DisableAnalyticalModelCBProxy(void* native) : base(native) { }
    public DisableAnalyticalModelCBProxy(void* native, bool owned) : base(native, owned) { }
}
