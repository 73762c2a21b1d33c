// Stand-in for the CAD host's managed proxy layer: RebarShapeMultiplanarDefinitionProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeMultiplanarDefinitionProxy : APIObjectProxy
{
    protected RebarShapeMultiplanarDefinitionProxy() { }
    public RebarShapeMultiplanarDefinitionProxy(void* native) : base(native) { }
    public RebarShapeMultiplanarDefinitionProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsRebarShapeMultiplanarDefinition() => NativeObject;
}
