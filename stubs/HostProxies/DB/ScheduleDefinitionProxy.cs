// Stand-in for the CAD host's managed proxy layer: ScheduleDefinitionProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ScheduleDefinitionProxy : APIObjectProxy
{
    protected ScheduleDefinitionProxy() { }
    public ScheduleDefinitionProxy(void* native) : base(native) { }
    public ScheduleDefinitionProxy(void* native, bool owned) : base(native, owned) { }
}
