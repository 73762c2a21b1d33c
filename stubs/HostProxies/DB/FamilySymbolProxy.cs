// Stand-in for the CAD host's managed proxy layer: FamilySymbolProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FamilySymbolProxy : ElementTypeProxy
{
    protected FamilySymbolProxy() { }
    public FamilySymbolProxy(void* native) : base(native) { }
    public FamilySymbolProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The family this type belongs to.</summary>
    public FamilyProxy Family { get; set; }
}
