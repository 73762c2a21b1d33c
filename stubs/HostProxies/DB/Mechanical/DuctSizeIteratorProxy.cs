// Stand-in for the CAD host's managed proxy layer: DuctSizeIteratorProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class DuctSizeIteratorProxy : APIObjectProxy
{
    protected DuctSizeIteratorProxy() { }
    public DuctSizeIteratorProxy(void* native) : base(native) { }
    public DuctSizeIteratorProxy(void* native, bool owned) : base(native, owned) { }
}
