// Stand-in for the CAD host's managed proxy layer: UpdaterIdProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class UpdaterIdProxy : APIObjectProxy
{
    protected UpdaterIdProxy() { }
    public UpdaterIdProxy(void* native) : base(native) { }
    public UpdaterIdProxy(void* native, bool owned) : base(native, owned) { }
}
