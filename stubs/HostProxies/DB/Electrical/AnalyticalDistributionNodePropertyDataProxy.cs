// Stand-in for the CAD host's managed proxy layer: AnalyticalDistributionNodePropertyDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class AnalyticalDistributionNodePropertyDataProxy : APIObjectProxy
{
    protected AnalyticalDistributionNodePropertyDataProxy() { }
    public AnalyticalDistributionNodePropertyDataProxy(void* native) : base(native) { }
    public AnalyticalDistributionNodePropertyDataProxy(void* native, bool owned) : base(native, owned) { }
}
