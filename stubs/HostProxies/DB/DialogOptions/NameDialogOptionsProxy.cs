// Stand-in for the CAD host's managed proxy layer: NameDialogOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.DialogOptions;

public unsafe class NameDialogOptionsProxy : DialogOptionsBaseProxy
{
    protected NameDialogOptionsProxy() { }
    public NameDialogOptionsProxy(void* native) : base(native) { }
    public NameDialogOptionsProxy(void* native, bool owned) : base(native, owned) { }
}
