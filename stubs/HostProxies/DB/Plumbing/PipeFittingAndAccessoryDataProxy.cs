// Stand-in for the CAD host's managed proxy layer: PipeFittingAndAccessoryDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Plumbing;

public unsafe class PipeFittingAndAccessoryDataProxy : APIObjectProxy
{
    protected PipeFittingAndAccessoryDataProxy() { }
    public PipeFittingAndAccessoryDataProxy(void* native) : base(native) { }
    public PipeFittingAndAccessoryDataProxy(void* native, bool owned) : base(native, owned) { }
}
