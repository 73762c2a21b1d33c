// Stand-in for the CAD host's managed proxy layer: PipeInsulationProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class PipeInsulationProxy : ElementProxy
{
    protected PipeInsulationProxy() { }
    public PipeInsulationProxy(void* native) : base(native) { }
    public PipeInsulationProxy(void* native, bool owned) : base(native, owned) { }
}
