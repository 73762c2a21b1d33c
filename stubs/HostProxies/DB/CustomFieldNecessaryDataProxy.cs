// Stand-in for the CAD host's managed proxy layer: CustomFieldNecessaryDataProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CustomFieldNecessaryDataProxy : APIObjectProxy
{
    protected CustomFieldNecessaryDataProxy() { }
    public CustomFieldNecessaryDataProxy(void* native) : base(native) { }
    public CustomFieldNecessaryDataProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsCustomFieldNecessaryData() => NativeObject;
}
