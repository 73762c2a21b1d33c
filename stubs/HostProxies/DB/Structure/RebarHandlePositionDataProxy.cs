// Stand-in for the CAD host's managed proxy layer: RebarHandlePositionDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarHandlePositionDataProxy : APIObjectProxy
{
    protected RebarHandlePositionDataProxy() { }
    public RebarHandlePositionDataProxy(void* native) : base(native) { }
    public RebarHandlePositionDataProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsRebarHandlePositionData() => NativeObject;
}
