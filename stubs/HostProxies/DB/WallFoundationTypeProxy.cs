// Stand-in for the CAD host's managed proxy layer: WallFoundationTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class WallFoundationTypeProxy : ElementTypeProxy
{
    protected WallFoundationTypeProxy() { }
    public WallFoundationTypeProxy(void* native) : base(native) { }
    public WallFoundationTypeProxy(void* native, bool owned) : base(native, owned) { }
}
