// Stand-in for the CAD host's managed proxy layer: CustomFieldInformationProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CustomFieldInformationProxy : APIObjectProxy
{
    protected CustomFieldInformationProxy() { }
    public CustomFieldInformationProxy(void* native) : base(native) { }
    public CustomFieldInformationProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsCustomFieldInformation() => NativeObject;
}
