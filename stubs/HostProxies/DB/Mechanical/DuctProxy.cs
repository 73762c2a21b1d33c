// Stand-in for the CAD host's managed proxy layer: DuctProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class DuctProxy : ElementProxy
{
    protected DuctProxy() { }
    public DuctProxy(void* native) : base(native) { }
    public DuctProxy(void* native, bool owned) : base(native, owned) { }
}
