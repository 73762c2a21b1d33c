// Stand-in for the CAD host's managed proxy layer: ColorFillLegendProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ColorFillLegendProxy : ElementProxy
{
    protected ColorFillLegendProxy() { }
    public ColorFillLegendProxy(void* native) : base(native) { }
    public ColorFillLegendProxy(void* native, bool owned) : base(native, owned) { }
}
