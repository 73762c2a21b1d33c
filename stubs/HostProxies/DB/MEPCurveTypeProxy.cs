// Stand-in for the CAD host's managed proxy layer: MEPCurveTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class MEPCurveTypeProxy : ElementTypeProxy
{
    protected MEPCurveTypeProxy() { }
    public MEPCurveTypeProxy(void* native) : base(native) { }
    public MEPCurveTypeProxy(void* native, bool owned) : base(native, owned) { }
}
