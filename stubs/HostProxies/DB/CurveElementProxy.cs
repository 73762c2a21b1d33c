// Stand-in for the CAD host's managed proxy layer: CurveElementProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CurveElementProxy : ElementProxy
{
    protected CurveElementProxy() { }
    public CurveElementProxy(void* native) : base(native) { }
    public CurveElementProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsCurveElem() => NativeObject;
}
