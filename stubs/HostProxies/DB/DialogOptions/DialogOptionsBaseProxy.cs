// Stand-in for the CAD host's managed proxy layer: DialogOptionsBaseProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.DialogOptions;

public unsafe class DialogOptionsBaseProxy : APIObjectProxy
{
    protected DialogOptionsBaseProxy() { }
    public DialogOptionsBaseProxy(void* native) : base(native) { }
    public DialogOptionsBaseProxy(void* native, bool owned) : base(native, owned) { }
}
