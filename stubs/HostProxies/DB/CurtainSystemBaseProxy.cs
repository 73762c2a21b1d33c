// Stand-in for the CAD host's managed proxy layer: CurtainSystemBaseProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CurtainSystemBaseProxy : HostObjectProxy
{
    protected CurtainSystemBaseProxy() { }
    public CurtainSystemBaseProxy(void* native) : base(native) { }
    public CurtainSystemBaseProxy(void* native, bool owned) : base(native, owned) { }
}
