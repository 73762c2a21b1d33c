// Stand-in for the CAD host's managed proxy layer: PathReinSpanSymbolProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class PathReinSpanSymbolProxy : IndependentTagProxy
{
    protected PathReinSpanSymbolProxy() { }
    public PathReinSpanSymbolProxy(void* native) : base(native) { }
    public PathReinSpanSymbolProxy(void* native, bool owned) : base(native, owned) { }
}
