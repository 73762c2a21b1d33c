// Stand-in for the CAD host's managed proxy layer: WallPlacementPostProcessingServiceDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class WallPlacementPostProcessingServiceDataProxy : APIObjectProxy
{
    protected WallPlacementPostProcessingServiceDataProxy() { }
    public WallPlacementPostProcessingServiceDataProxy(void* native) : base(native) { }
    public WallPlacementPostProcessingServiceDataProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsWallPlacementPostProcessingServiceData() => NativeObject;
}
