// Stand-in for the CAD host's managed proxy layer: View3DProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class View3DProxy : ViewProxy
{
    protected View3DProxy() { }
    public View3DProxy(void* native) : base(native) { }
    public View3DProxy(void* native, bool owned) : base(native, owned) { }
}
