// Stand-in for the CAD host's managed proxy layer: DimensionGeometryOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class DimensionGeometryOptionsProxy : APIObjectProxy
{
    protected DimensionGeometryOptionsProxy() { }
    public DimensionGeometryOptionsProxy(void* native) : base(native) { }
    public DimensionGeometryOptionsProxy(void* native, bool owned) : base(native, owned) { }
}
