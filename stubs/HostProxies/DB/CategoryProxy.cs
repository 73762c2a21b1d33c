// Stand-in for the CAD host's managed proxy layer: CategoryProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CategoryProxy : APIObjectProxy
{
    protected CategoryProxy() { }
    public CategoryProxy(void* native) : base(native) { }
    public CategoryProxy(void* native, bool owned) : base(native, owned) { }

    public ElementIdProxy Id { get; set; }
}
