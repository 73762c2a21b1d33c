// Stand-in for the CAD host's managed proxy layer: SynchronizeWithCentralDialogOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.DialogOptions;

public unsafe class SynchronizeWithCentralDialogOptionsProxy : DialogOptionsBaseProxy
{
    protected SynchronizeWithCentralDialogOptionsProxy() { }
    public SynchronizeWithCentralDialogOptionsProxy(void* native) : base(native) { }
    public SynchronizeWithCentralDialogOptionsProxy(void* native, bool owned) : base(native, owned) { }
}
