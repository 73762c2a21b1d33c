// Stand-in for the CAD host's managed proxy layer: ViewPlanProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ViewPlanProxy : ViewProxy
{
    protected ViewPlanProxy() { }
    public ViewPlanProxy(void* native) : base(native) { }
    public ViewPlanProxy(void* native, bool owned) : base(native, owned) { }
}
