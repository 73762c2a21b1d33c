// Stand-in for the CAD host's managed proxy layer: InsulationMaterialProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Electrical;

public unsafe class InsulationMaterialProxy : ElementProxy
{
    protected InsulationMaterialProxy() { }
    public InsulationMaterialProxy(void* native) : base(native) { }
    public InsulationMaterialProxy(void* native, bool owned) : base(native, owned) { }
}
