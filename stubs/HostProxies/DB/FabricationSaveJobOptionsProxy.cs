// Stand-in for the CAD host's managed proxy layer: FabricationSaveJobOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FabricationSaveJobOptionsProxy : APIObjectProxy
{
    protected FabricationSaveJobOptionsProxy() { }
    public FabricationSaveJobOptionsProxy(void* native) : base(native) { }
    public FabricationSaveJobOptionsProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsFabricationSaveJobOptions() => NativeObject;
}
