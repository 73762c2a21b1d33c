// Stand-in for the CAD host's managed proxy layer: FlexPipeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class FlexPipeProxy : ElementProxy
{
    protected FlexPipeProxy() { }
    public FlexPipeProxy(void* native) : base(native) { }
    public FlexPipeProxy(void* native, bool owned) : base(native, owned) { }
}
