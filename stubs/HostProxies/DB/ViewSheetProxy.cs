// Stand-in for the CAD host's managed proxy layer: ViewSheetProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ViewSheetProxy : ViewProxy
{
    protected ViewSheetProxy() { }
    public ViewSheetProxy(void* native) : base(native) { }
    public ViewSheetProxy(void* native, bool owned) : base(native, owned) { }
}
