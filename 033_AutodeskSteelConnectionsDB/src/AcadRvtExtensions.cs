/*
 * Extension methods copy the X, Y and Z of an AutoCAD Point3d or Vector3d into a new Revit XYZ, so
 * points and vectors can pass between the two geometry APIs.
 */
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.SteelConnectionsDB
{
    internal static class AcadRvtExtensions
    {
        internal static Autodesk.Revit.DB.XYZ ToXYZ(this Point3d pt)
        {
            Autodesk.Revit.DB.XYZ xyz = new Autodesk.Revit.DB.XYZ(pt.X, pt.Y, pt.Z);
            return xyz;
        }

        internal static Autodesk.Revit.DB.XYZ ToXYZ(this Vector3d vec)
        {
            Autodesk.Revit.DB.XYZ xyz = new Autodesk.Revit.DB.XYZ(vec.X, vec.Y, vec.Z);
            return xyz;
        }
    }
}
