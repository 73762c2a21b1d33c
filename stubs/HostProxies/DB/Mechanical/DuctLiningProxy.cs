// Stand-in for the CAD host's managed proxy layer: DuctLiningProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class DuctLiningProxy : ElementProxy
{
    protected DuctLiningProxy() { }
    public DuctLiningProxy(void* native) : base(native) { }
    public DuctLiningProxy(void* native, bool owned) : base(native, owned) { }
}
