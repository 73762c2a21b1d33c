// Stand-in for the CAD host's managed proxy layer: DuctFittingAndAccessoryDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class DuctFittingAndAccessoryDataProxy : APIObjectProxy
{
    protected DuctFittingAndAccessoryDataProxy() { }
    public DuctFittingAndAccessoryDataProxy(void* native) : base(native) { }
    public DuctFittingAndAccessoryDataProxy(void* native, bool owned) : base(native, owned) { }
}
