// Stand-in for the CAD host's managed proxy layer: FabricationServiceProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FabricationServiceProxy : APIObjectProxy
{
    protected FabricationServiceProxy() { }
    public FabricationServiceProxy(void* native) : base(native) { }
    public FabricationServiceProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsFabricationService() => NativeObject;
}
