// Stand-in for the CAD host's managed proxy layer: FamilyInstanceProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FamilyInstanceProxy : ElementProxy
{
    protected FamilyInstanceProxy() { }
    public FamilyInstanceProxy(void* native) : base(native) { }
    public FamilyInstanceProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The native object this proxy stands over (null when it has none).</summary>
    public void* getNativeObjectAsFamilyInstance() => NativeObject;
}
