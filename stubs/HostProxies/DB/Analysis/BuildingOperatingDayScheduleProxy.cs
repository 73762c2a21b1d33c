// Stand-in for the CAD host's managed proxy layer: BuildingOperatingDayScheduleProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Analysis;

public unsafe class BuildingOperatingDayScheduleProxy : APIObjectProxy
{
    protected BuildingOperatingDayScheduleProxy() { }
    public BuildingOperatingDayScheduleProxy(void* native) : base(native) { }
    public BuildingOperatingDayScheduleProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsHVACLoadScheduleElem() => NativeObject;
}
