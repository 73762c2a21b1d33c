// Stand-in for the CAD host's managed proxy layer: SchemaProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.ExtensibleStorage;

public unsafe class SchemaProxy : APIObjectProxy
{
    protected SchemaProxy() { }
    public SchemaProxy(void* native) : base(native) { }
    public SchemaProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsESSchema() => NativeObject;
}
