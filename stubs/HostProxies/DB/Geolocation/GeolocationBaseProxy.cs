// Stand-in for the CAD host's managed proxy layer: GeolocationBaseProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Geolocation;

public unsafe class GeolocationBaseProxy : APIObjectProxy
{
    protected GeolocationBaseProxy() { }
    public GeolocationBaseProxy(void* native) : base(native) { }
    public GeolocationBaseProxy(void* native, bool owned) : base(native, owned) { }
}
