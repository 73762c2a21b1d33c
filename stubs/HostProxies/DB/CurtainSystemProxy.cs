// Stand-in for the CAD host's managed proxy layer: CurtainSystemProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CurtainSystemProxy : CurtainSystemBaseProxy
{
    protected CurtainSystemProxy() { }
    public CurtainSystemProxy(void* native) : base(native) { }
    public CurtainSystemProxy(void* native, bool owned) : base(native, owned) { }
}
