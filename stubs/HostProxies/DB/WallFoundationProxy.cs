// Stand-in for the CAD host's managed proxy layer: WallFoundationProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class WallFoundationProxy : ElementProxy
{
    protected WallFoundationProxy() { }
    public WallFoundationProxy(void* native) : base(native) { }
    public WallFoundationProxy(void* native, bool owned) : base(native, owned) { }
}
