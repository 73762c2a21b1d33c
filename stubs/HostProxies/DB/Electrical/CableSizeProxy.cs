// Stand-in for the CAD host's managed proxy layer: CableSizeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class CableSizeProxy : APIObjectProxy
{
    protected CableSizeProxy() { }
    public CableSizeProxy(void* native) : base(native) { }
    public CableSizeProxy(void* native, bool owned) : base(native, owned) { }
}
