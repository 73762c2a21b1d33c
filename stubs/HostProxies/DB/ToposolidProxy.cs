// Stand-in for the CAD host's managed proxy layer: ToposolidProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ToposolidProxy : HostObjectProxy
{
    protected ToposolidProxy() { }
    public ToposolidProxy(void* native) : base(native) { }
    public ToposolidProxy(void* native, bool owned) : base(native, owned) { }
}
