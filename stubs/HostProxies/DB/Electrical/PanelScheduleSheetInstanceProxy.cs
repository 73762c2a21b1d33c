// Stand-in for the CAD host's managed proxy layer: PanelScheduleSheetInstanceProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class PanelScheduleSheetInstanceProxy : ElementProxy
{
    protected PanelScheduleSheetInstanceProxy() { }
    public PanelScheduleSheetInstanceProxy(void* native) : base(native) { }
    public PanelScheduleSheetInstanceProxy(void* native, bool owned) : base(native, owned) { }
}
