// Stand-in for the CAD host's managed proxy layer: SheetTitleDialogOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.DialogOptions;

public unsafe class SheetTitleDialogOptionsProxy : DialogOptionsBaseProxy
{
    protected SheetTitleDialogOptionsProxy() { }
    public SheetTitleDialogOptionsProxy(void* native) : base(native) { }
    public SheetTitleDialogOptionsProxy(void* native, bool owned) : base(native, owned) { }
}
