// Stand-in for the CAD host's managed proxy layer: RebarSpliceRulesProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarSpliceRulesProxy : APIObjectProxy
{
    protected RebarSpliceRulesProxy() { }
    public RebarSpliceRulesProxy(void* native) : base(native) { }
    public RebarSpliceRulesProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsRebarSpliceRules() => NativeObject;
}
