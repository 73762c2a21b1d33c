// Stand-in for the CAD host's managed proxy layer: RenameDialogOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.DialogOptions;

public unsafe class RenameDialogOptionsProxy : NameDialogOptionsProxy
{
    protected RenameDialogOptionsProxy() { }
    public RenameDialogOptionsProxy(void* native) : base(native) { }
    public RenameDialogOptionsProxy(void* native, bool owned) : base(native, owned) { }
}
