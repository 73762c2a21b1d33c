// Stand-in for the CAD host's managed proxy layer: TemperatureRatingProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class TemperatureRatingProxy : ElementProxy
{
    protected TemperatureRatingProxy() { }
    public TemperatureRatingProxy(void* native) : base(native) { }
    public TemperatureRatingProxy(void* native, bool owned) : base(native, owned) { }
}
