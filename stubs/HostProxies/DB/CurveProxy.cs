// Stand-in for the CAD host's managed proxy layer: CurveProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CurveProxy : APIObjectProxy
{
    protected CurveProxy() { }
    public CurveProxy(void* native) : base(native) { }
    public CurveProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsConstGCurve() => NativeObject;

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsGCurve() => NativeObject;
}
