// Stand-in for the CAD host's managed proxy layer: EntityProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.ExtensibleStorage;

public unsafe class EntityProxy : APIObjectProxy
{
    protected EntityProxy() { }
    public EntityProxy(void* native) : base(native) { }
    public EntityProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsESEntity() => NativeObject;
}
