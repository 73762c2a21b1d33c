// Stand-in for the CAD host's managed proxy layer: RebarShapeDefinitionProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarShapeDefinitionProxy : APIObjectProxy
{
    protected RebarShapeDefinitionProxy() { }
    public RebarShapeDefinitionProxy(void* native) : base(native) { }
    public RebarShapeDefinitionProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsRebarShapeDefinition() => NativeObject;
}
