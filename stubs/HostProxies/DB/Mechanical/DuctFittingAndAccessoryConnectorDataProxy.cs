// Stand-in for the CAD host's managed proxy layer: DuctFittingAndAccessoryConnectorDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Mechanical;

public unsafe class DuctFittingAndAccessoryConnectorDataProxy : APIObjectProxy
{
    protected DuctFittingAndAccessoryConnectorDataProxy() { }
    public DuctFittingAndAccessoryConnectorDataProxy(void* native) : base(native) { }
    public DuctFittingAndAccessoryConnectorDataProxy(void* native, bool owned) : base(native, owned) { }
}
