// Stand-in for the CAD host's managed proxy layer: FabricationDimensionDefinitionProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FabricationDimensionDefinitionProxy : APIObjectProxy
{
    protected FabricationDimensionDefinitionProxy() { }
    public FabricationDimensionDefinitionProxy(void* native) : base(native) { }
    public FabricationDimensionDefinitionProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsFabricationDim() => NativeObject;
}
