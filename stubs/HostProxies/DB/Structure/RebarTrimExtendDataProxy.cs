// Stand-in for the CAD host's managed proxy layer: RebarTrimExtendDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarTrimExtendDataProxy : APIObjectProxy
{
    protected RebarTrimExtendDataProxy() { }
    public RebarTrimExtendDataProxy(void* native) : base(native) { }
    public RebarTrimExtendDataProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsRebarTrimExtendData() => NativeObject;
}
