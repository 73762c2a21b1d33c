// Stand-in for the CAD host's managed proxy layer: SystemZoneElementTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class SystemZoneElementTypeProxy : ElementTypeProxy
{
    protected SystemZoneElementTypeProxy() { }
    public SystemZoneElementTypeProxy(void* native) : base(native) { }
    public SystemZoneElementTypeProxy(void* native, bool owned) : base(native, owned) { }
}
