// Stand-in for the CAD host's managed proxy layer: LevelProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class LevelProxy : ElementProxy
{
    protected LevelProxy() { }
    public LevelProxy(void* native) : base(native) { }
    public LevelProxy(void* native, bool owned) : base(native, owned) { }
}
