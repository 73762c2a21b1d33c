// Stand-in for the CAD host's managed proxy layer: CustomFieldOneRowDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CustomFieldOneRowDataProxy : APIObjectProxy
{
    protected CustomFieldOneRowDataProxy() { }
    public CustomFieldOneRowDataProxy(void* native) : base(native) { }
    public CustomFieldOneRowDataProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsCustomFieldOneRowData() => NativeObject;
}
