// Stand-in for the CAD host's managed proxy layer: ExtrusionRoofProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ExtrusionRoofProxy : RoofBaseProxy
{
    protected ExtrusionRoofProxy() { }
    public ExtrusionRoofProxy(void* native) : base(native) { }
    public ExtrusionRoofProxy(void* native, bool owned) : base(native, owned) { }
}
