// Stand-in for the CAD host's managed proxy layer: CurveElementFilterProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CurveElementFilterProxy : ElementSlowFilterProxy
{
    protected CurveElementFilterProxy() { }
    public CurveElementFilterProxy(void* native) : base(native) { }
    public CurveElementFilterProxy(void* native, bool owned) : base(native, owned) { }
}
