// Stand-in for the CAD host's managed proxy layer: RebarSystemSpanSymbolProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class RebarSystemSpanSymbolProxy : IndependentTagProxy
{
    protected RebarSystemSpanSymbolProxy() { }
    public RebarSystemSpanSymbolProxy(void* native) : base(native) { }
    public RebarSystemSpanSymbolProxy(void* native, bool owned) : base(native, owned) { }
}
