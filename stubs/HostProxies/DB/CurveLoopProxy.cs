// Stand-in for the CAD host's managed proxy layer: CurveLoopProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CurveLoopProxy : APIObjectProxy
{
    protected CurveLoopProxy() { }
    public CurveLoopProxy(void* native) : base(native) { }
    public CurveLoopProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsCurveLoop() => NativeObject;
}
