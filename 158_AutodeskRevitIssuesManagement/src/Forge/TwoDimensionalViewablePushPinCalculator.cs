/*
 * Maps a 2D ACC issue point to Revit coordinates using two matrix transforms taken from
 * TwoDimensionalViewableTransforms. The first is a 2D affine transform from unit space to page
 * space. The second is a 4x4 transform from page space to local space. The flat float arrays are
 * loaded row-major into System.Numerics matrices, which multiply a row vector on the left. The
 * maths runs in float, so the double inputs are narrowed and the result is widened back to double.
 */
using System;
using System.Numerics;
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.Forge
{
    /// <summary>
    /// Implementation of the 2D viewable push pin calculator.
    /// Calculates Revit coordinates from an ACC Issue Unit coordinate.
    /// </summary>
    /// <seealso cref="ITwoDimensionalViewablePushPinCalculator" />
    public class TwoDimensionalViewablePushPinCalculator : ITwoDimensionalViewablePushPinCalculator
    {
        /// <inheritdoc />
        public double[] CalculateRevitPushPinCoordinate(TwoDimensionalViewableTransforms viewableTransforms, double[] xyAccUnitCoordinate)
        {
            Check.IsNotNull(viewableTransforms, nameof(viewableTransforms));
            Check.IsNotNull(xyAccUnitCoordinate, nameof(xyAccUnitCoordinate));

            var unitToLmvPageTransform = GetUnitToLmvPageTransformMatrix(viewableTransforms.UnitToLmvPageTransform);
            var lmvPageToLocalTransform = GetLmvPageToLocalTransformMatrix(viewableTransforms.LmvPageToLocalTransform);
            // Only elements 0 and 1 are read, and any extra elements are ignored. An array with
            // fewer than two elements throws. The cast to float can lose precision on large
            // coordinates.
            var inputPointInAccUnits = new Vector2((float)xyAccUnitCoordinate[0], (float)xyAccUnitCoordinate[1]);

            //Row vector and Column Major Order matrix so the operations are in the order they are applied
            var inputPointInLmvPage = Vector2.Transform(inputPointInAccUnits, unitToLmvPageTransform);

            //Expand into a 4d vector so the next transform can be applied. Assign a straight up (positive Z) as part of the transform
            var inputPointInLmvPagePlusZUnit = new Vector4(inputPointInLmvPage, 0, 1);

            // The point enters with z = 0 and w = 1, so rows 1, 2 and 4 of the matrix (elements
            // 0-7 and 12-15) decide the result. Elements 12-14 act as the translation.
            var inputPointInRevitUnits = Vector4.Transform(inputPointInLmvPagePlusZUnit, lmvPageToLocalTransform);

            // W is dropped and not divided out. Z comes entirely from the transform.
            var revitPlacementPoint = new double[] { inputPointInRevitUnits.X, inputPointInRevitUnits.Y, inputPointInRevitUnits.Z };

            return revitPlacementPoint;
        }

        private Matrix3x2 GetUnitToLmvPageTransformMatrix(float[] unitToLmvPageTransformArray)
        {
            Check.IsNotNull(unitToLmvPageTransformArray, nameof(unitToLmvPageTransformArray));

            // The array must hold a full 3x3 matrix. Any other length throws before the matrix is
            // built.
            if (unitToLmvPageTransformArray.Length != 9)
            {
                throw new ArgumentException("Invalid array length for 2D transform", nameof(unitToLmvPageTransformArray));
            }

            // Elements 2, 5 and 8 are skipped because Matrix3x2 has no third column. For example,
            // [2,0,0, 0,2,0, 10,5,1] maps (1,1) to (1·2+10, 1·2+5) = (12,7).
            var matrix = new Matrix3x2
            {
                M11 = unitToLmvPageTransformArray[0], M12 = unitToLmvPageTransformArray[1],
                M21 = unitToLmvPageTransformArray[3], M22 = unitToLmvPageTransformArray[4],
                M31 = unitToLmvPageTransformArray[6], M32 = unitToLmvPageTransformArray[7]
            };

            return matrix;
        }

        private Matrix4x4 GetLmvPageToLocalTransformMatrix(float[] lmvPageToLocalTransformArray)
        {
            Check.IsNotNull(lmvPageToLocalTransformArray, nameof(lmvPageToLocalTransformArray));

            if (lmvPageToLocalTransformArray.Length != 16)
            {
                throw new ArgumentException("Invalid array length for 3D transform", nameof(lmvPageToLocalTransformArray));
            }

            // Element 4·r+c fills M(r+1)(c+1). For example, an identity matrix with elements 12-14
            // set to (100,200,0) moves the page point (12,7) to (112,207,0).
            var matrix = new Matrix4x4
            {
                M11 = lmvPageToLocalTransformArray[0], M12 = lmvPageToLocalTransformArray[1], M13 = lmvPageToLocalTransformArray[2], M14 = lmvPageToLocalTransformArray[3],
                M21 = lmvPageToLocalTransformArray[4], M22 = lmvPageToLocalTransformArray[5], M23 = lmvPageToLocalTransformArray[6], M24 = lmvPageToLocalTransformArray[7],
                M31 = lmvPageToLocalTransformArray[8], M32 = lmvPageToLocalTransformArray[9], M33 = lmvPageToLocalTransformArray[10], M34 = lmvPageToLocalTransformArray[11],
                M41 = lmvPageToLocalTransformArray[12], M42 = lmvPageToLocalTransformArray[13], M43 = lmvPageToLocalTransformArray[14], M44 = lmvPageToLocalTransformArray[15]
            };

            return matrix;
        }
    }
}
