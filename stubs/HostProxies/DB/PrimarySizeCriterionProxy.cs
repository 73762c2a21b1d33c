// Stand-in for the CAD host's managed proxy layer: PrimarySizeCriterionProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class PrimarySizeCriterionProxy : APIObjectProxy
{
    protected PrimarySizeCriterionProxy() { }
    public PrimarySizeCriterionProxy(void* native) : base(native) { }
    public PrimarySizeCriterionProxy(void* native, bool owned) : base(native, owned) { }
}
