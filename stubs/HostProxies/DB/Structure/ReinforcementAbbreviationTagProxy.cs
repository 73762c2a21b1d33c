// Stand-in for the CAD host's managed proxy layer: ReinforcementAbbreviationTagProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Structure;

public unsafe class ReinforcementAbbreviationTagProxy : APIObjectProxy
{
    protected ReinforcementAbbreviationTagProxy() { }
    public ReinforcementAbbreviationTagProxy(void* native) : base(native) { }
    public ReinforcementAbbreviationTagProxy(void* native, bool owned) : base(native, owned) { }
}
