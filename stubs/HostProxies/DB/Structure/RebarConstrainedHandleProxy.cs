// Stand-in for the CAD host's managed proxy layer: RebarConstrainedHandleProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarConstrainedHandleProxy : APIObjectProxy
{
    protected RebarConstrainedHandleProxy() { }
    public RebarConstrainedHandleProxy(void* native) : base(native) { }
    public RebarConstrainedHandleProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsRebarConstrainedHandle() => NativeObject;
}
