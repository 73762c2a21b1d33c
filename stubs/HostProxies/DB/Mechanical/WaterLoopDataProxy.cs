// Stand-in for the CAD host's managed proxy layer: WaterLoopDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class WaterLoopDataProxy : APIObjectProxy
{
    protected WaterLoopDataProxy() { }
    public WaterLoopDataProxy(void* native) : base(native) { }
    public WaterLoopDataProxy(void* native, bool owned) : base(native, owned) { }
}
