// Stand-in for the CAD host's direct 3D drawing API: PrimitiveType.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public enum PrimitiveType
    {
        TriangleList,
        LineList,
        PointList
    }
}
