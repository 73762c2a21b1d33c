// Stand-in for the CAD host's managed proxy layer: PipeSettingsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class PipeSettingsProxy : ElementProxy
{
    protected PipeSettingsProxy() { }
    public PipeSettingsProxy(void* native) : base(native) { }
    public PipeSettingsProxy(void* native, bool owned) : base(native, owned) { }
}
