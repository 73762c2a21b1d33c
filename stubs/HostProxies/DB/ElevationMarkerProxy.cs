// Stand-in for the CAD host's managed proxy layer: ElevationMarkerProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ElevationMarkerProxy : ElementProxy
{
    protected ElevationMarkerProxy() { }
    public ElevationMarkerProxy(void* native) : base(native) { }
    public ElevationMarkerProxy(void* native, bool owned) : base(native, owned) { }
}
