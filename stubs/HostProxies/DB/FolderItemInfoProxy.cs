// Stand-in for the CAD host's managed proxy layer: FolderItemInfoProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FolderItemInfoProxy : APIObjectProxy
{
    protected FolderItemInfoProxy() { }
    public FolderItemInfoProxy(void* native) : base(native) { }
    public FolderItemInfoProxy(void* native, bool owned) : base(native, owned) { }
}
