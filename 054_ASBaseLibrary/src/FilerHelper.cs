/*
 * Saves and restores geometry through a filer as single comma-separated text items: a point or
 * vector becomes three numbers and a coordinate system becomes twelve, all in invariant format.
 * Each Read method reads the item under the given property name and splits it on commas. It builds
 * a result only when the field count matches what its Write partner produces; otherwise it returns
 * the type's default value. A value round-trips only when Write and Read use the same property
 * name and the same kind of geometry.
 */
using System;
using System.Globalization;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ASBaseLibrary
{
    class FilerHelper
    {
        public FilerHelper()
        {
        }



        // functions to persist 3DPoints
        internal static object Write3dPoint(AstSTEELAUTOMATIONLib.IFiler pFiler, DSCGEOMCOMLib.Point3d Point, string PropertyName)
        {
            // Stored as "x,y,z" using the invariant number format, so the comma stays a field separator
            // whatever the current culture.
            pFiler.writeItem(Point.x.ToString(CultureInfo.InvariantCulture) + "," + Point.y.ToString(CultureInfo.InvariantCulture) + "," + Point.z.ToString(CultureInfo.InvariantCulture), PropertyName);
            // The return value is always null and carries no information.
            return null;
        }

        internal static DSCGEOMCOMLib.Point3d Read3dPoint(AstSTEELAUTOMATIONLib.IFiler pFiler, string PropertyName)
        {
            DSCGEOMCOMLib.Point3d result = default;
            // The split accepts any stored text, so the only validation is the field count below
            // and the number parsing.
            string[] arrCoordinates = Conversions.ToString(pFiler.readItem(PropertyName)).Split(',');

            // UBound of dimension 1 is the highest 0-based index, so 2 means exactly three fields.
            // "1.5,0,-2" gives the point (1.5, 0, -2), while "1.5,0" has UBound 1 and leaves
            // result at its default.
            if (Information.UBound(arrCoordinates, 1) == 2)
            {
                DSCGEOMCOMLib.Point3d pPnt3d = new DSCGEOMCOMLib.Point3d();
                // Parsing with the invariant culture matches how the writer formatted the numbers.
                // A field that is not a number makes double.Parse throw instead of falling back to
                // the default.
                pPnt3d.Create(double.Parse(arrCoordinates[0], CultureInfo.InvariantCulture), double.Parse(arrCoordinates[1], CultureInfo.InvariantCulture), double.Parse(arrCoordinates[2], CultureInfo.InvariantCulture));
                result = pPnt3d;
            }

            return result;
        }
        // functions to persist 3DVectors
        internal static object Write3dVector(AstSTEELAUTOMATIONLib.IFiler pFiler, DSCGEOMCOMLib.Vector3d Vector, string PropertyName)
        {
            // Uses the same "x,y,z" layout as Write3dPoint, so a stored vector has the same text
            // shape as a stored point.
            pFiler.writeItem(Vector.x.ToString(CultureInfo.InvariantCulture) + "," + Vector.y.ToString(CultureInfo.InvariantCulture) + "," + Vector.z.ToString(CultureInfo.InvariantCulture), PropertyName);
            return null;
        }

        internal static DSCGEOMCOMLib.Vector3d Read3dVector(AstSTEELAUTOMATIONLib.IFiler pFiler, string PropertyName)
        {
            DSCGEOMCOMLib.Vector3d result = default;
            string[] arrCoordinates = Conversions.ToString(pFiler.readItem(PropertyName)).Split(',');

            // Uses the same three-field check as Read3dPoint; any other count returns the default
            // vector.
            if (Information.UBound(arrCoordinates, 1) == 2)
            {
                DSCGEOMCOMLib.Vector3d pVec3d = new DSCGEOMCOMLib.Vector3d();
                pVec3d.Create(double.Parse(arrCoordinates[0], CultureInfo.InvariantCulture), double.Parse(arrCoordinates[1], CultureInfo.InvariantCulture), double.Parse(arrCoordinates[2], CultureInfo.InvariantCulture));
                result = pVec3d;
            }

            return result;
        }
        // functions to persist CS3ds
        internal static object WriteCS3d(AstSTEELAUTOMATIONLib.IFiler pFiler, DSCGEOMCOMLib.CS3d CS, string PropertyName)
        {
            object result = null;
            // Field order is origin, X axis, Y axis, Z axis, each as x,y,z, giving twelve numbers
            // that ReadCS3d reads back by position. Each group except the last ends with a comma,
            // so no empty trailing field is produced.
            string Value = CS.Origin.x.ToString(CultureInfo.InvariantCulture) + "," + CS.Origin.y.ToString(CultureInfo.InvariantCulture) + "," + CS.Origin.z.ToString(CultureInfo.InvariantCulture) + ",";
            Value = Value + CS.XAxis.x.ToString(CultureInfo.InvariantCulture) + "," + CS.XAxis.y.ToString(CultureInfo.InvariantCulture) + "," + CS.XAxis.z.ToString(CultureInfo.InvariantCulture) + ",";
            Value = Value + CS.YAxis.x.ToString(CultureInfo.InvariantCulture) + "," + CS.YAxis.y.ToString(CultureInfo.InvariantCulture) + "," + CS.YAxis.z.ToString(CultureInfo.InvariantCulture) + ",";
            Value = Value + CS.ZAxis.x.ToString(CultureInfo.InvariantCulture) + "," + CS.ZAxis.y.ToString(CultureInfo.InvariantCulture) + "," + CS.ZAxis.z.ToString(CultureInfo.InvariantCulture);

            pFiler.writeItem(Value, PropertyName);
            return result;
        }

        internal static DSCGEOMCOMLib.CS3d ReadCS3d(AstSTEELAUTOMATIONLib.IFiler pFiler, string PropertyName)
        {
            DSCGEOMCOMLib.CS3d result = default;
            string[] arrCoordinates = Conversions.ToString(pFiler.readItem(PropertyName)).Split(',');

            // Twelve fields give a UBound of 11. "0,0,0,1,0,0,0,1,0,0,0,1" passes and yields an
            // origin at zero with unit axes along X, Y and Z. Eleven or thirteen fields return the
            // default.
            if (Information.UBound(arrCoordinates, 1) == 11)
            {
                DSCGEOMCOMLib.CS3d pAxes = new DSCGEOMCOMLib.CS3d();
                // Indexes 0–2 are the origin, 3–5 the X axis, 6–8 the Y axis and 9–11 the Z axis,
                // mirroring WriteCS3d.
                pAxes.Origin.x = double.Parse(arrCoordinates[0], CultureInfo.InvariantCulture);
                pAxes.Origin.y = double.Parse(arrCoordinates[1], CultureInfo.InvariantCulture);
                pAxes.Origin.z = double.Parse(arrCoordinates[2], CultureInfo.InvariantCulture);
                pAxes.XAxis.x = double.Parse(arrCoordinates[3], CultureInfo.InvariantCulture);
                pAxes.XAxis.y = double.Parse(arrCoordinates[4], CultureInfo.InvariantCulture);
                pAxes.XAxis.z = double.Parse(arrCoordinates[5], CultureInfo.InvariantCulture);
                pAxes.YAxis.x = double.Parse(arrCoordinates[6], CultureInfo.InvariantCulture);
                pAxes.YAxis.y = double.Parse(arrCoordinates[7], CultureInfo.InvariantCulture);
                pAxes.YAxis.z = double.Parse(arrCoordinates[8], CultureInfo.InvariantCulture);
                pAxes.ZAxis.x = double.Parse(arrCoordinates[9], CultureInfo.InvariantCulture);
                pAxes.ZAxis.y = double.Parse(arrCoordinates[10], CultureInfo.InvariantCulture);
                pAxes.ZAxis.z = double.Parse(arrCoordinates[11], CultureInfo.InvariantCulture);
                result = pAxes;
            }

            return result;
        }
    }

}
