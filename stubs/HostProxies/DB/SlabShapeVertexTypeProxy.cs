// Stand-in for the CAD host's managed proxy layer: SlabShapeVertexTypeProxy, the proxy side of a host enumeration (values pass through as the native int).
namespace Autodesk.Revit.Proxy.DB;

public enum SlabShapeVertexTypeProxy
{
    Invalid, Corner, Edge, OnFace
}
