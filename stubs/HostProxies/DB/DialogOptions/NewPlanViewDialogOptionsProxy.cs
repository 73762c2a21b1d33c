// Stand-in for the CAD host's managed proxy layer: NewPlanViewDialogOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.DialogOptions;

public unsafe class NewPlanViewDialogOptionsProxy : NameDialogOptionsProxy
{
    protected NewPlanViewDialogOptionsProxy() { }
    public NewPlanViewDialogOptionsProxy(void* native) : base(native) { }
    public NewPlanViewDialogOptionsProxy(void* native, bool owned) : base(native, owned) { }
}
