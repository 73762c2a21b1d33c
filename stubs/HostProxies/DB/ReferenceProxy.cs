// Stand-in for the CAD host's managed proxy layer: ReferenceProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ReferenceProxy : APIObjectProxy
{
    protected ReferenceProxy() { }
    public ReferenceProxy(void* native) : base(native) { }
    public ReferenceProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsConstPick() => NativeObject;

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsPick() => NativeObject;
}
