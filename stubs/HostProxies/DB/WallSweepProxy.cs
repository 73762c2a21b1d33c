// Stand-in for the CAD host's managed proxy layer: WallSweepProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class WallSweepProxy : ElementProxy
{
    protected WallSweepProxy() { }
    public WallSweepProxy(void* native) : base(native) { }
    public WallSweepProxy(void* native, bool owned) : base(native, owned) { }
}
