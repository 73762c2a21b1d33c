/*
 * Wraps a 4x4 matrix as an affine transform whose single property is matrix. The list constructor
 * first builds a Matrix44d, which rejects any count other than 16 before this body runs.
 */
using Autodesk.AECDM.DataTypes.Math;
using System.Collections.Generic;
using System;

namespace Autodesk.AECDM.DataTypes.Geometry
{
    public class AffineTransform : Transform
    {
        public AffineTransform(IList<double> elements) : this(new Matrix44d(elements))
        {
            if (elements == null) throw new ArgumentNullException(nameof(elements));
        }

        public AffineTransform(Matrix44d matrix) : base("autodesk.geometry:transform.affine-1.0.0")
        {
            if (matrix == null) throw new ArgumentNullException(nameof(matrix));

            this.AddProperty("matrix", matrix);
        }
    }
}
