// Stand-in for the CAD host's managed proxy layer: FabricationPartProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FabricationPartProxy : ElementProxy
{
    protected FabricationPartProxy() { }
    public FabricationPartProxy(void* native) : base(native) { }
    public FabricationPartProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsFabricationPart() => NativeObject;
}
