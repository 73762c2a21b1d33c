// Stand-in for the CAD host's managed proxy layer: FabricationPartSizeMapProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Fabrication;

public unsafe class FabricationPartSizeMapProxy : APIObjectProxy
{
    protected FabricationPartSizeMapProxy() { }
    public FabricationPartSizeMapProxy(void* native) : base(native) { }
    public FabricationPartSizeMapProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsFabricationPartSizeMap() => NativeObject;
}
