// Stand-in for the CAD host's managed proxy layer: CircleLightShapeProxy, a proxy over a native object.
namespace Autodesk.Revit.Proxy.DB.Lighting;

public unsafe class CircleLightShapeProxy : APIObjectProxy
{
    protected CircleLightShapeProxy() { }
    public CircleLightShapeProxy(void* native) : base(native) { }
    public CircleLightShapeProxy(void* native, bool owned) : base(native, owned) { }
}
