// Stand-in for the CAD host's managed proxy layer: DuctInsulationProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class DuctInsulationProxy : ElementProxy
{
    protected DuctInsulationProxy() { }
    public DuctInsulationProxy(void* native) : base(native) { }
    public DuctInsulationProxy(void* native, bool owned) : base(native, owned) { }
}
