// Stand-in for the CAD host's managed proxy layer: FormatOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FormatOptionsProxy : APIObjectProxy
{
    protected FormatOptionsProxy() { }
    public FormatOptionsProxy(void* native) : base(native) { }
    public FormatOptionsProxy(void* native, bool owned) : base(native, owned) { }
}
