// Stand-in for the CAD host's data-model API: Transform, an affine transform in 3D (basis columns and origin).
using System;

namespace Autodesk.Revit.DB
{
    public class Transform : APIObject
    {
        private const double Tolerance = 1.0e-9;

        public Transform(Transform source)
        {
            Origin = source.Origin;
            BasisX = source.BasisX;
            BasisY = source.BasisY;
            BasisZ = source.BasisZ;
        }

        /// <summary>The identity transform.</summary>
        public Transform()
        {
            Origin = XYZ.Zero;
            BasisX = XYZ.BasisX;
            BasisY = XYZ.BasisY;
            BasisZ = XYZ.BasisZ;
        }

        public static Transform Identity => new Transform { Origin = XYZ.Zero, BasisX = XYZ.BasisX, BasisY = XYZ.BasisY, BasisZ = XYZ.BasisZ };

        public XYZ Origin { get; set; }

        public XYZ BasisX { get; set; }

        public XYZ BasisY { get; set; }

        public XYZ BasisZ { get; set; }

        /// <summary>Sets basis vector 0 (X), 1 (Y) or 2 (Z).</summary>
        public void set_Basis(int index, XYZ basis)
        {
            if (index == 0) BasisX = basis;
            else if (index == 1) BasisY = basis;
            else if (index == 2) BasisZ = basis;
            else throw new Exceptions.ArgumentOutOfRangeException(new Exceptions.FunctionId(), "The index must be 0, 1 or 2.", "index");
        }

        public double Determinant => BasisX.TripleProduct(BasisY, BasisZ);

        public bool HasReflection => Determinant < 0;

        public bool IsTranslation =>
            BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ);

        public bool IsIdentity => IsTranslation && Origin.IsZeroLength();

        /// <summary>True when the basis vectors are mutually perpendicular and of one length.</summary>
        public bool IsConformal =>
            Math.Abs(BasisX.DotProduct(BasisY)) < Tolerance && Math.Abs(BasisY.DotProduct(BasisZ)) < Tolerance &&
            Math.Abs(BasisZ.DotProduct(BasisX)) < Tolerance &&
            Math.Abs(BasisX.GetLength() - BasisY.GetLength()) < Tolerance && Math.Abs(BasisY.GetLength() - BasisZ.GetLength()) < Tolerance;

        public double Scale => IsConformal
            ? BasisX.GetLength()
            : throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The transform is not conformal.");

        public Transform Inverse
        {
            get
            {
                double det = Determinant;
                if (Math.Abs(det) < Tolerance)
                {
                    throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The transform cannot be inverted.");
                }

                // The rows of the inverse of [X Y Z] are (Y x Z, Z x X, X x Y) / det.
                XYZ r0 = BasisY.CrossProduct(BasisZ).Divide(det);
                XYZ r1 = BasisZ.CrossProduct(BasisX).Divide(det);
                XYZ r2 = BasisX.CrossProduct(BasisY).Divide(det);
                var inverse = new Transform
                {
                    BasisX = new XYZ(r0.X, r1.X, r2.X),
                    BasisY = new XYZ(r0.Y, r1.Y, r2.Y),
                    BasisZ = new XYZ(r0.Z, r1.Z, r2.Z),
                    Origin = XYZ.Zero
                };
                inverse.Origin = inverse.OfVector(Origin).Negate();
                return inverse;
            }
        }

        public static Transform CreateRotation(XYZ axis, double angle) => CreateRotationAtPoint(axis, angle, XYZ.Zero);

        public static Transform operator *(Transform left, Transform right) => left.Multiply(right);

        /// <summary>The mirror in the plane.</summary>
        public static Transform CreateReflection(Plane plane)
        {
            XYZ n = plane.Normal.Normalize();
            XYZ Mirror(XYZ v) => v.Subtract(n.Multiply(2 * v.DotProduct(n)));
            return new Transform(Identity)
            {
                BasisX = Mirror(XYZ.BasisX), BasisY = Mirror(XYZ.BasisY), BasisZ = Mirror(XYZ.BasisZ),
                Origin = n.Multiply(2 * plane.Origin.DotProduct(n))
            };
        }

        public static Transform CreateTranslation(XYZ vector) => new Transform(Identity) { Origin = vector };

        /// <summary>Rotation by the angle (right-handed) about the axis through the point.</summary>
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            XYZ Rotate(XYZ v) => v.Multiply(Math.Cos(angle)).Add(k.CrossProduct(v).Multiply(Math.Sin(angle)))
                .Add(k.Multiply(k.DotProduct(v) * (1 - Math.Cos(angle))));
            var rotation = new Transform { BasisX = Rotate(XYZ.BasisX), BasisY = Rotate(XYZ.BasisY), BasisZ = Rotate(XYZ.BasisZ), Origin = XYZ.Zero };
            rotation.Origin = origin.Subtract(rotation.OfVector(origin));
            return rotation;
        }

        public XYZ OfVector(XYZ vector) => BasisX.Multiply(vector.X).Add(BasisY.Multiply(vector.Y)).Add(BasisZ.Multiply(vector.Z));

        public XYZ OfPoint(XYZ point) => Origin.Add(OfVector(point));

        /// <summary>This transform applied after the right one.</summary>
        public Transform Multiply(Transform right) => new Transform
        {
            BasisX = OfVector(right.BasisX),
            BasisY = OfVector(right.BasisY),
            BasisZ = OfVector(right.BasisZ),
            Origin = OfPoint(right.Origin)
        };

        public Transform ScaleBasis(double scale) => new Transform
        {
            Origin = Origin, BasisX = BasisX.Multiply(scale), BasisY = BasisY.Multiply(scale), BasisZ = BasisZ.Multiply(scale)
        };

        public Transform ScaleBasisAndOrigin(double scale) => new Transform(ScaleBasis(scale)) { Origin = Origin.Multiply(scale) };

        public bool AlmostEqual(Transform right) =>
            Origin.IsAlmostEqualTo(right.Origin) && BasisX.IsAlmostEqualTo(right.BasisX) &&
            BasisY.IsAlmostEqualTo(right.BasisY) && BasisZ.IsAlmostEqualTo(right.BasisZ);
    }
}
