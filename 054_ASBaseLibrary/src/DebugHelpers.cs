/*
 * Writes geometry to debug output: the coordinate-system and line writers split a value into
 * points and vectors, each labelled with the caller's name plus a suffix such as " (Origin)", and
 * pass them to the point and vector writers.
 */
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace ASBaseLibrary
{
    public class DebugHelpers
    {
        public static void DebugWritePoint3d(Point3d Point, string PointName = "Point")
        {
        }

        public static void DebugWriteVector3d(Vector3d Vector, string VectorName = "Vector")
        {
        }
        

        public static void DebugWriteCS3d(CS3d CS, string CSName = "CS")
        {
            DebugWritePoint3d(CS.Origin, CSName + " (Origin)");
            DebugWriteVector3d(CS.XAxis, CSName + " (XAxis)");
            DebugWriteVector3d(CS.YAxis, CSName + " (YAxis)");
            DebugWriteVector3d(CS.ZAxis, CSName + " (ZAxis)");
        }

        public static void DebugWriteLine3d(Line3d Line, string LineName = "Line")
        {
            DebugWritePoint3d(Line.Origin, LineName + " (Start Point)");

            // The end point is a fresh point set from the origin and then moved by the direction,
            // so the direction is added to this point rather than to Line.Origin.
            Point3d EndPoint = new Point3d();
            EndPoint.setFrom(Line.Origin);
            EndPoint.Add(Line.Direction);

            DebugWritePoint3d(EndPoint, LineName + " (End Point)");

            DebugWriteVector3d(Line.Direction, LineName + " (Direction)");
        }

    }
}
