// Stand-in for the CAD host's managed proxy layer: StructuralWallUsageFilterProxy, a proxy over a native object.
using Autodesk.Revit.Proxy.DB;

namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class StructuralWallUsageFilterProxy : ElementSlowFilterProxy
{
    protected StructuralWallUsageFilterProxy() { }
    public StructuralWallUsageFilterProxy(void* native) : base(native) { }
    public StructuralWallUsageFilterProxy(void* native, bool owned) : base(native, owned) { }
}
