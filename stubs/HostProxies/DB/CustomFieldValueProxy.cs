// Stand-in for the CAD host's managed proxy layer: CustomFieldValueProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CustomFieldValueProxy : APIObjectProxy
{
    protected CustomFieldValueProxy() { }
    public CustomFieldValueProxy(void* native) : base(native) { }
    public CustomFieldValueProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsCustomFieldValue() => NativeObject;
}
