// Stand-in for the CAD host's managed proxy layer: MEPNetworkSegmentIdProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Analysis;

public unsafe class MEPNetworkSegmentIdProxy : APIObjectProxy
{
    protected MEPNetworkSegmentIdProxy() { }
    public MEPNetworkSegmentIdProxy(void* native) : base(native) { }
    public MEPNetworkSegmentIdProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsNetworkSegmentId() => NativeObject;
}
