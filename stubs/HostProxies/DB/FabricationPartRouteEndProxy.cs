// Stand-in for the CAD host's managed proxy layer: FabricationPartRouteEndProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FabricationPartRouteEndProxy : APIObjectProxy
{
    protected FabricationPartRouteEndProxy() { }
    public FabricationPartRouteEndProxy(void* native) : base(native) { }
    public FabricationPartRouteEndProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsFabricationPartRouteEnd() => NativeObject;
}
