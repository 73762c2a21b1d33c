// Stand-in for the CAD host's managed proxy layer: PipePlumbingFixtureFlowDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class PipePlumbingFixtureFlowDataProxy : APIObjectProxy
{
    protected PipePlumbingFixtureFlowDataProxy() { }
    public PipePlumbingFixtureFlowDataProxy(void* native) : base(native) { }
    public PipePlumbingFixtureFlowDataProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsPipePlumbingFixtureFlowData() => NativeObject;
}
