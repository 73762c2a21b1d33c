using System;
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
            // Stored as "x,y,z" using the current culture's number format, so a comma decimal
            // separator adds extra fields and the value no longer reads back.
            pFiler.writeItem(Point.x.ToString() + "," + Point.y.ToString() + "," + Point.z.ToString(), PropertyName);
            return null;
        }

        internal static DSCGEOMCOMLib.Point3d Read3dPoint(AstSTEELAUTOMATIONLib.IFiler pFiler, string PropertyName)
        {
            DSCGEOMCOMLib.Point3d result = default;
            // A missing or empty item reads as one field and falls through to the default result.
            string[] arrCoordinates = Conversions.ToString(pFiler.readItem(PropertyName)).Split(',');

            // UBound is the last index, so 2 means exactly three fields; any other count returns
            // the default with no error.
            if (Information.UBound(arrCoordinates, 1) == 2)
            {
                DSCGEOMCOMLib.Point3d pPnt3d = new DSCGEOMCOMLib.Point3d();
                pPnt3d.Create(Conversions.ToDouble(arrCoordinates[0]), Conversions.ToDouble(arrCoordinates[1]), Conversions.ToDouble(arrCoordinates[2]));
                result = pPnt3d;
            }

            return result;
        }
        // functions to persist 3DVectors
        internal static object Write3dVector(AstSTEELAUTOMATIONLib.IFiler pFiler, DSCGEOMCOMLib.Vector3d Vector, string PropertyName)
        {
            // Same "x,y,z" text layout as Write3dPoint, read back by Read3dVector.
            pFiler.writeItem(Vector.x.ToString() + "," + Vector.y.ToString() + "," + Vector.z.ToString(), PropertyName);
            return null;
        }

        internal static DSCGEOMCOMLib.Vector3d Read3dVector(AstSTEELAUTOMATIONLib.IFiler pFiler, string PropertyName)
        {
            DSCGEOMCOMLib.Vector3d result = default;
            string[] arrCoordinates = Conversions.ToString(pFiler.readItem(PropertyName)).Split(',');

            // Exactly three fields are required; otherwise the default is returned.
            if (Information.UBound(arrCoordinates, 1) == 2)
            {
                DSCGEOMCOMLib.Vector3d pVec3d = new DSCGEOMCOMLib.Vector3d();
                pVec3d.Create(Conversions.ToDouble(arrCoordinates[0]), Conversions.ToDouble(arrCoordinates[1]), Conversions.ToDouble(arrCoordinates[2]));
                result = pVec3d;
            }

            return result;
        }
        // functions to persist CS3ds
        internal static object WriteCS3d(AstSTEELAUTOMATIONLib.IFiler pFiler, DSCGEOMCOMLib.CS3d CS, string PropertyName)
        {
            object result = null;
            // Twelve comma-separated numbers in a fixed order: origin, then the X, Y and Z axes,
            // each written as x,y,z.
            string Value = CS.Origin.x.ToString() + "," + CS.Origin.y.ToString() + "," + CS.Origin.z.ToString() + ",";
            Value = Value + CS.XAxis.x.ToString() + "," + CS.XAxis.y.ToString() + "," + CS.XAxis.z.ToString() + ",";
            Value = Value + CS.YAxis.x.ToString() + "," + CS.YAxis.y.ToString() + "," + CS.YAxis.z.ToString() + ",";
            Value = Value + CS.ZAxis.x.ToString() + "," + CS.ZAxis.y.ToString() + "," + CS.ZAxis.z.ToString();

            pFiler.writeItem(Value, PropertyName);
            return result;
        }

        internal static DSCGEOMCOMLib.CS3d ReadCS3d(AstSTEELAUTOMATIONLib.IFiler pFiler, string PropertyName)
        {
            DSCGEOMCOMLib.CS3d result = default;
            string[] arrCoordinates = Conversions.ToString(pFiler.readItem(PropertyName)).Split(',');

            // An upper bound of 11 means twelve fields; the reads below must follow the same order
            // WriteCS3d writes in.
            if (Information.UBound(arrCoordinates, 1) == 11)
            {
                DSCGEOMCOMLib.CS3d pAxes = new DSCGEOMCOMLib.CS3d();
                pAxes.Origin.x = Conversions.ToDouble(arrCoordinates[0]);
                pAxes.Origin.y = Conversions.ToDouble(arrCoordinates[1]);
                pAxes.Origin.z = Conversions.ToDouble(arrCoordinates[2]);
                pAxes.XAxis.x = Conversions.ToDouble(arrCoordinates[3]);
                pAxes.XAxis.y = Conversions.ToDouble(arrCoordinates[4]);
                pAxes.XAxis.z = Conversions.ToDouble(arrCoordinates[5]);
                pAxes.YAxis.x = Conversions.ToDouble(arrCoordinates[6]);
                pAxes.YAxis.y = Conversions.ToDouble(arrCoordinates[7]);
                pAxes.YAxis.z = Conversions.ToDouble(arrCoordinates[8]);
                pAxes.ZAxis.x = Conversions.ToDouble(arrCoordinates[9]);
                pAxes.ZAxis.y = Conversions.ToDouble(arrCoordinates[10]);
                pAxes.ZAxis.z = Conversions.ToDouble(arrCoordinates[11]);
                result = pAxes;
            }

            return result;
        }
    }

}
