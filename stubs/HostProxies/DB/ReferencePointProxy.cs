// Stand-in for the CAD host's managed proxy layer: ReferencePointProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ReferencePointProxy : ElementProxy
{
    protected ReferencePointProxy() { }
    public ReferencePointProxy(void* native) : base(native) { }
    public ReferencePointProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsReferencePoint() => NativeObject;
}
