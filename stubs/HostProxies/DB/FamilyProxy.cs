// Stand-in for the CAD host's managed proxy layer: FamilyProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class FamilyProxy : ElementProxy
{
    protected FamilyProxy() { }
    public FamilyProxy(void* native) : base(native) { }
    public FamilyProxy(void* native, bool owned) : base(native, owned) { }

    /// <summary>The category the family's instances fall in.</summary>
    public CategoryProxy FamilyCategory { get; set; }
}
