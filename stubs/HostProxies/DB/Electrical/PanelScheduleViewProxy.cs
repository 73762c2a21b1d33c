// Stand-in for the CAD host's managed proxy layer: PanelScheduleViewProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class PanelScheduleViewProxy : TableViewProxy
{
    protected PanelScheduleViewProxy() { }
    public PanelScheduleViewProxy(void* native) : base(native) { }
    public PanelScheduleViewProxy(void* native, bool owned) : base(native, owned) { }
}
