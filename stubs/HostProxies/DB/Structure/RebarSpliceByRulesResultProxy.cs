// Stand-in for the CAD host's managed proxy layer: RebarSpliceByRulesResultProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarSpliceByRulesResultProxy : APIObjectProxy
{
    protected RebarSpliceByRulesResultProxy() { }
    public RebarSpliceByRulesResultProxy(void* native) : base(native) { }
    public RebarSpliceByRulesResultProxy(void* native, bool owned) : base(native, owned) { }
}
