// Stand-in for the CAD host's managed proxy layer: FluidTemperatureSetIteratorProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class FluidTemperatureSetIteratorProxy : APIObjectProxy
{
    protected FluidTemperatureSetIteratorProxy() { }
    public FluidTemperatureSetIteratorProxy(void* native) : base(native) { }
    public FluidTemperatureSetIteratorProxy(void* native, bool owned) : base(native, owned) { }
}
