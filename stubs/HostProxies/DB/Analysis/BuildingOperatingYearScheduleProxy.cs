// Stand-in for the CAD host's managed proxy layer: BuildingOperatingYearScheduleProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Analysis;

public unsafe class BuildingOperatingYearScheduleProxy : APIObjectProxy
{
    protected BuildingOperatingYearScheduleProxy() { }
    public BuildingOperatingYearScheduleProxy(void* native) : base(native) { }
    public BuildingOperatingYearScheduleProxy(void* native, bool owned) : base(native, owned) { }
}
