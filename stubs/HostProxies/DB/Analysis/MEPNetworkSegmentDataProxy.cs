// Stand-in for the CAD host's managed proxy layer: MEPNetworkSegmentDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Analysis;

public unsafe class MEPNetworkSegmentDataProxy : APIObjectProxy
{
    protected MEPNetworkSegmentDataProxy() { }
    public MEPNetworkSegmentDataProxy(void* native) : base(native) { }
    public MEPNetworkSegmentDataProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsNetworkSegmentData() => NativeObject;
}
