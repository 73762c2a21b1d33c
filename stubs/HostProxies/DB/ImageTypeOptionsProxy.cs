// Stand-in for the CAD host's managed proxy layer: ImageTypeOptionsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class ImageTypeOptionsProxy : APIObjectProxy
{
    protected ImageTypeOptionsProxy() { }
    public ImageTypeOptionsProxy(void* native) : base(native) { }
    public ImageTypeOptionsProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsImageTypeOptions() => NativeObject;
}
