// Stand-in for the CAD host's managed proxy layer: ElectricalAnalyticalNodeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class ElectricalAnalyticalNodeProxy : ElementProxy
{
    protected ElectricalAnalyticalNodeProxy() { }
    public ElectricalAnalyticalNodeProxy(void* native) : base(native) { }
    public ElectricalAnalyticalNodeProxy(void* native, bool owned) : base(native, owned) { }
}
