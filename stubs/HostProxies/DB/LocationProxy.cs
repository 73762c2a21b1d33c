// Stand-in for the CAD host's managed proxy layer: LocationProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class LocationProxy : APIObjectProxy
{
    protected LocationProxy() { }
    public LocationProxy(void* native) : base(native) { }
    public LocationProxy(void* native, bool owned) : base(native, owned) { }
}
