// Stand-in for the CAD host's managed proxy layer: BoundingBoxXYZProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class BoundingBoxXYZProxy : APIObjectProxy
{
    protected BoundingBoxXYZProxy() { }
    public BoundingBoxXYZProxy(void* native) : base(native) { }
    public BoundingBoxXYZProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsBoundedSpace() => NativeObject;
}
