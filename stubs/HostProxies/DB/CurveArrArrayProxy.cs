// Stand-in for the CAD host's managed proxy layer: CurveArrArrayProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CurveArrArrayProxy : APIObjectProxy
{
    protected CurveArrArrayProxy() { }
    public CurveArrArrayProxy(void* native) : base(native) { }
    public CurveArrArrayProxy(void* native, bool owned) : base(native, owned) { }
}
