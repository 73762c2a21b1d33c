// Stand-in for the CAD host's managed proxy layer: PlanViewRangeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class PlanViewRangeProxy : APIObjectProxy
{
    protected PlanViewRangeProxy() { }
    public PlanViewRangeProxy(void* native) : base(native) { }
    public PlanViewRangeProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsPlanViewRange() => NativeObject;
}
