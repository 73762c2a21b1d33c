// Stand-in for the CAD host's managed proxy layer: LineProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class LineProxy : CurveProxy
{
    protected LineProxy() { }
    public LineProxy(void* native) : base(native) { }
    public LineProxy(void* native, bool owned) : base(native, owned) { }
}
