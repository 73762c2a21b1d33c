// Stand-in for the CAD host's managed proxy layer: ViewOrientation3DProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ViewOrientation3DProxy : APIObjectProxy
{
    protected ViewOrientation3DProxy() { }
    public ViewOrientation3DProxy(void* native) : base(native) { }
    public ViewOrientation3DProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsViewOrientation3D() => NativeObject;
}
