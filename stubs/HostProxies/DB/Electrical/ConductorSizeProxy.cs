// Stand-in for the CAD host's managed proxy layer: ConductorSizeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class ConductorSizeProxy : APIObjectProxy
{
    protected ConductorSizeProxy() { }
    public ConductorSizeProxy(void* native) : base(native) { }
    public ConductorSizeProxy(void* native, bool owned) : base(native, owned) { }
}
