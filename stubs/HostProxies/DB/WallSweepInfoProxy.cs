// Stand-in for the CAD host's managed proxy layer: WallSweepInfoProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class WallSweepInfoProxy : APIObjectProxy
{
    protected WallSweepInfoProxy() { }
    public WallSweepInfoProxy(void* native) : base(native) { }
    public WallSweepInfoProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsWallSweepInfo() => NativeObject;
}
