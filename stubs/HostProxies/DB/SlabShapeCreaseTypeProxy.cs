// Stand-in for the CAD host's managed proxy layer: SlabShapeCreaseTypeProxy, the proxy side of a host enumeration (values pass through as the native int).
namespace Autodesk.Revit.Proxy.DB;

public enum SlabShapeCreaseTypeProxy
{
    Invalid, Boundary, UserDrawn, Region
}
