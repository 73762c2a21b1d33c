// Stand-in for the CAD host's managed proxy layer: PipeFittingAndAccessoryConnectorDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class PipeFittingAndAccessoryConnectorDataProxy : APIObjectProxy
{
    protected PipeFittingAndAccessoryConnectorDataProxy() { }
    public PipeFittingAndAccessoryConnectorDataProxy(void* native) : base(native) { }
    public PipeFittingAndAccessoryConnectorDataProxy(void* native, bool owned) : base(native, owned) { }
}
