// Stand-in for the CAD host's managed proxy layer: ViewScheduleProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ViewScheduleProxy : TableViewProxy
{
    protected ViewScheduleProxy() { }
    public ViewScheduleProxy(void* native) : base(native) { }
    public ViewScheduleProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsDBViewSchedule() => NativeObject;
}
