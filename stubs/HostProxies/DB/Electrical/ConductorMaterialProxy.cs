// Stand-in for the CAD host's managed proxy layer: ConductorMaterialProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class ConductorMaterialProxy : ElementProxy
{
    protected ConductorMaterialProxy() { }
    public ConductorMaterialProxy(void* native) : base(native) { }
    public ConductorMaterialProxy(void* native, bool owned) : base(native, owned) { }
}
