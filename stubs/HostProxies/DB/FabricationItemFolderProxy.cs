// Stand-in for the CAD host's managed proxy layer: FabricationItemFolderProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FabricationItemFolderProxy : APIObjectProxy
{
    protected FabricationItemFolderProxy() { }
    public FabricationItemFolderProxy(void* native) : base(native) { }
    public FabricationItemFolderProxy(void* native, bool owned) : base(native, owned) { }
}
