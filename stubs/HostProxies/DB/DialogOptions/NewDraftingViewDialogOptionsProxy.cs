// Stand-in for the CAD host's managed proxy layer: NewDraftingViewDialogOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.DialogOptions;

public unsafe class NewDraftingViewDialogOptionsProxy : NameDialogOptionsProxy
{
    protected NewDraftingViewDialogOptionsProxy() { }
    public NewDraftingViewDialogOptionsProxy(void* native) : base(native) { }
    public NewDraftingViewDialogOptionsProxy(void* native, bool owned) : base(native, owned) { }
}
