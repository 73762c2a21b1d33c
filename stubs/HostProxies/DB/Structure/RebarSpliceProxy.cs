// Stand-in for the CAD host's managed proxy layer: RebarSpliceProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarSpliceProxy : APIObjectProxy
{
    protected RebarSpliceProxy() { }
    public RebarSpliceProxy(void* native) : base(native) { }
    public RebarSpliceProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsSpliceInfo() => NativeObject;
}
