// Stand-in for the CAD host's managed proxy layer: DocumentProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class DocumentProxy : APIObjectProxy
{
    protected DocumentProxy() { }
    public DocumentProxy(void* native) : base(native) { }
    public DocumentProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsControlledConstDocAccess() => NativeObject;
}
