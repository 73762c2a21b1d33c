// Stand-in for the CAD host's managed proxy layer: CustomFieldGraphicsProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CustomFieldGraphicsProxy : APIObjectProxy
{
    protected CustomFieldGraphicsProxy() { }
    public CustomFieldGraphicsProxy(void* native) : base(native) { }
    public CustomFieldGraphicsProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsCustomFieldGraphics() => NativeObject;
}
