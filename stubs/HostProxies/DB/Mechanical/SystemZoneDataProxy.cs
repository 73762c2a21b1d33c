// Stand-in for the CAD host's managed proxy layer: SystemZoneDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class SystemZoneDataProxy : APIObjectProxy
{
    protected SystemZoneDataProxy() { }
    public SystemZoneDataProxy(void* native) : base(native) { }
    public SystemZoneDataProxy(void* native, bool owned) : base(native, owned) { }
}
