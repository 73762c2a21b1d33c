// Stand-in for the CAD host's managed proxy layer: PipeScheduleTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class PipeScheduleTypeProxy : ElementTypeProxy
{
    protected PipeScheduleTypeProxy() { }
    public PipeScheduleTypeProxy(void* native) : base(native) { }
    public PipeScheduleTypeProxy(void* native, bool owned) : base(native, owned) { }
}
