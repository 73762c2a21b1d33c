// Stand-in for the CAD host's managed proxy layer: DimensionTypeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class DimensionTypeProxy : ElementTypeProxy
{
    protected DimensionTypeProxy() { }
    public DimensionTypeProxy(void* native) : base(native) { }
    public DimensionTypeProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsDimensionStyle() => NativeObject;
}
