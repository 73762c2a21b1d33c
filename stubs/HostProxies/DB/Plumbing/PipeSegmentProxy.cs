// Stand-in for the CAD host's managed proxy layer: PipeSegmentProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class PipeSegmentProxy : ElementProxy
{
    protected PipeSegmentProxy() { }
    public PipeSegmentProxy(void* native) : base(native) { }
    public PipeSegmentProxy(void* native, bool owned) : base(native, owned) { }
}
