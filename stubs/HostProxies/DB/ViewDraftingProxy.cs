// Stand-in for the CAD host's managed proxy layer: ViewDraftingProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ViewDraftingProxy : ViewProxy
{
    protected ViewDraftingProxy() { }
    public ViewDraftingProxy(void* native) : base(native) { }
    public ViewDraftingProxy(void* native, bool owned) : base(native, owned) { }
}
