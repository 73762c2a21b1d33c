// Stand-in for the CAD host's managed proxy layer: PipeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class PipeProxy : ElementProxy
{
    protected PipeProxy() { }
    public PipeProxy(void* native) : base(native) { }
    public PipeProxy(void* native, bool owned) : base(native, owned) { }
}
