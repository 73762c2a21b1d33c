// Stand-in for the CAD host's managed proxy layer: ScheduleHeightsOnSheetProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ScheduleHeightsOnSheetProxy : APIObjectProxy
{
    protected ScheduleHeightsOnSheetProxy() { }
    public ScheduleHeightsOnSheetProxy(void* native) : base(native) { }
    public ScheduleHeightsOnSheetProxy(void* native, bool owned) : base(native, owned) { }
}
