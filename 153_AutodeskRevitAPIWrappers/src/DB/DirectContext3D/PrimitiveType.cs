/*
 * Names three primitive kinds (triangle, line and point lists), with fixed values 0 to 2.
 */
namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D
{
    public enum PrimitiveType
    {
        TriangleList = 0,

        LineList = 1,

        PointList = 2,
    }
}
