// Stand-in for the CAD host's managed proxy layer: WorksharingDialogOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.DialogOptions;

public unsafe class WorksharingDialogOptionsProxy : DialogOptionsBaseProxy
{
    protected WorksharingDialogOptionsProxy() { }
    public WorksharingDialogOptionsProxy(void* native) : base(native) { }
    public WorksharingDialogOptionsProxy(void* native, bool owned) : base(native, owned) { }
}
