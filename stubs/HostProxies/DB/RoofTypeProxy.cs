// Stand-in for the CAD host's managed proxy layer: RoofTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class RoofTypeProxy : ElementTypeProxy
{
    protected RoofTypeProxy() { }
    public RoofTypeProxy(void* native) : base(native) { }
    public RoofTypeProxy(void* native, bool owned) : base(native, owned) { }
}
