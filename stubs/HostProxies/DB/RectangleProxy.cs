// Stand-in for the CAD host's managed proxy layer: RectangleProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class RectangleProxy : APIObjectProxy
{
    protected RectangleProxy() { }
    public RectangleProxy(void* native) : base(native) { }
    public RectangleProxy(void* native, bool owned) : base(native, owned) { }
}
