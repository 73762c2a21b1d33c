// Stand-in for the CAD host's managed proxy layer: TableSectionDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class TableSectionDataProxy : APIObjectProxy
{
    protected TableSectionDataProxy() { }
    public TableSectionDataProxy(void* native) : base(native) { }
    public TableSectionDataProxy(void* native, bool owned) : base(native, owned) { }
}
