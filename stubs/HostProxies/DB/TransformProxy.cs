// Stand-in for the CAD host's managed proxy layer: TransformProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class TransformProxy : APIObjectProxy
{
    protected TransformProxy() { }
    public TransformProxy(void* native) : base(native) { }
    public TransformProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsTrf() => NativeObject;
}
