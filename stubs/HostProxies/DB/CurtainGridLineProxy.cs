// Stand-in for the CAD host's managed proxy layer: CurtainGridLineProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB;

public unsafe class CurtainGridLineProxy : ElementProxy
{
    protected CurtainGridLineProxy() { }
    public CurtainGridLineProxy(void* native) : base(native) { }
    public CurtainGridLineProxy(void* native, bool owned) : base(native, owned) { }
}
