// Stand-in for the CAD host's managed proxy layer: TableViewProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class TableViewProxy : ViewProxy
{
    protected TableViewProxy() { }
    public TableViewProxy(void* native) : base(native) { }
    public TableViewProxy(void* native, bool owned) : base(native, owned) { }
}
