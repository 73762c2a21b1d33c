// Stand-in for the CAD host's managed proxy layer: ToposolidTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ToposolidTypeProxy : ElementTypeProxy
{
    protected ToposolidTypeProxy() { }
    public ToposolidTypeProxy(void* native) : base(native) { }
    public ToposolidTypeProxy(void* native, bool owned) : base(native, owned) { }
}
