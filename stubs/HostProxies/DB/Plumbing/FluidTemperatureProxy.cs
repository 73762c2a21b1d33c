// Stand-in for the CAD host's managed proxy layer: FluidTemperatureProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class FluidTemperatureProxy : APIObjectProxy
{
    protected FluidTemperatureProxy() { }
    public FluidTemperatureProxy(void* native) : base(native) { }
    public FluidTemperatureProxy(void* native, bool owned) : base(native, owned) { }
}
