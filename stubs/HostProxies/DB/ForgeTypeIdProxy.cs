// Stand-in for the CAD host's managed proxy layer: ForgeTypeIdProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ForgeTypeIdProxy : APIObjectProxy
{
    protected ForgeTypeIdProxy() { }
    public ForgeTypeIdProxy(void* native) : base(native) { }
    public ForgeTypeIdProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsForgeTypeId() => NativeObject;
}
