// Stand-in for the CAD host's managed proxy layer: MEPAnalyticalNodeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Analysis;

public unsafe class MEPAnalyticalNodeProxy : APIObjectProxy
{
    protected MEPAnalyticalNodeProxy() { }
    public MEPAnalyticalNodeProxy(void* native) : base(native) { }
    public MEPAnalyticalNodeProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsMEPAnalyticalNode() => NativeObject;
}
