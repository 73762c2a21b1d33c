// Stand-in for the CAD host's managed proxy layer: RebarConstraintsManagerProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarConstraintsManagerProxy : APIObjectProxy
{
    protected RebarConstraintsManagerProxy() { }
    public RebarConstraintsManagerProxy(void* native) : base(native) { }
    public RebarConstraintsManagerProxy(void* native, bool owned) : base(native, owned) { }
}
