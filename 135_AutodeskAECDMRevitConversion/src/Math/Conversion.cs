/*
 * Extension methods that turn Revit XYZ and Transform values into AECDM math types. Position-like
 * values are scaled by the context's LengthConverter, and vector components are copied unscaled.
 */
using Autodesk.AECDM.DataTypes.Math;
using Autodesk.AECDM.RevitConversion.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;

#pragma warning disable IDE1006 // Naming Styles
namespace Autodesk.AECDM.RevitConversion.Math
{
    internal static class Conversion
    {
        public static void To(this Converting<XYZ> converting, out Point3d result)
        {
            var from = converting.From;
            var converter = converting.Context.LengthConverter;
            result = new Point3d(
                converter.Convert(from.X),
                converter.Convert(from.Y),
                converter.Convert(from.Z));
        }

        /// <summary>
        /// Components are copied without length conversion, unlike the Point3d and
        /// MeasurableVector3d overloads.
        /// </summary>
        public static void To(this Converting<XYZ> converting, out Vector3d result)
        {
            var from = converting.From;
            result = new Vector3d(
                from.X,
                from.Y,
                from.Z);
        }

        public static void To(this Converting<XYZ> converting, out MeasurableVector3d result)
        {
            var from = converting.From;
            var converter = converting.Context.LengthConverter;
            result = new MeasurableVector3d(
                converter.Convert(from.X),
                converter.Convert(from.Y),
                converter.Convert(from.Z));
        }

        public static void To(this Converting<Transform> converting, out Matrix44d result)
        {
            var from = converting.From;
            var converter = converting.Context.LengthConverter;

            // Row-major 4x4 matrix. The basis vectors form the first three columns, and only the
            // origin in the fourth column is length-converted. For example, with a factor of
            // 0.3048, an origin X of 10 becomes 3.048, while the basis entries stay as they are.
            result = new Matrix44d(new List<double>
            {
                from.BasisX.X, from.BasisY.X, from.BasisZ.X, converter.Convert(from.Origin.X),
                from.BasisX.Y, from.BasisY.Y, from.BasisZ.Y, converter.Convert(from.Origin.Y),
                from.BasisX.Z, from.BasisY.Z, from.BasisZ.Z, converter.Convert(from.Origin.Z),
                0, 0, 0, 1
            });
        }
    }
}
