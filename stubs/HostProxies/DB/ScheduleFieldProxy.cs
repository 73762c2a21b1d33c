// Stand-in for the CAD host's managed proxy layer: ScheduleFieldProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ScheduleFieldProxy : APIObjectProxy
{
    protected ScheduleFieldProxy() { }
    public ScheduleFieldProxy(void* native) : base(native) { }
    public ScheduleFieldProxy(void* native, bool owned) : base(native, owned) { }
}
