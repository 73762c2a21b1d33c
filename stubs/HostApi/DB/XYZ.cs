// Stand-in for the CAD host's data-model API: XYZ, a point or vector in 3D.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Immutable 3D point or vector: every arithmetic method, operator and static basis returns a
    /// new XYZ. Divide, Normalize, IsZeroLength, IsUnitLength and the one-argument IsAlmostEqualTo
    /// share the 1e-9 tolerance. Normalize gives the zero vector when the length is below it, and
    /// Divide throws the host's ArgumentException for a divisor below it.
    /// </summary>
    public class XYZ : APIObject
    {
        private const double Tolerance = 1.0e-9;

        public XYZ() : this(0, 0, 0)
        {
        }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static XYZ Zero => new XYZ();

        /// <summary>True when every coordinate lies within the host's modelling limit (30 miles, in feet).</summary>
        public static bool IsWithinLengthLimits(XYZ point) =>
            point != null && System.Math.Abs(point.X) <= 158400 && System.Math.Abs(point.Y) <= 158400 && System.Math.Abs(point.Z) <= 158400;

        public static XYZ BasisX => new XYZ(1, 0, 0);

        public static XYZ BasisY => new XYZ(0, 1, 0);

        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public double X { get; }

        public double Y { get; }

        public double Z { get; }

        public XYZ Add(XYZ source) => new XYZ(X + source.X, Y + source.Y, Z + source.Z);

        public XYZ Subtract(XYZ source) => new XYZ(X - source.X, Y - source.Y, Z - source.Z);

        public XYZ Multiply(double value) => new XYZ(X * value, Y * value, Z * value);

        public XYZ Divide(double value) => Math.Abs(value) < Tolerance
            ? throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "Division by zero.", "value")
            : Multiply(1.0 / value);

        public XYZ Negate() => Multiply(-1);

        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;

        public XYZ CrossProduct(XYZ source) =>
            new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);

        public double TripleProduct(XYZ middle, XYZ right) => DotProduct(middle.CrossProduct(right));

        public double GetLength() => Math.Sqrt(DotProduct(this));

        public double DistanceTo(XYZ source) => Subtract(source).GetLength();

        public XYZ Normalize()
        {
            double length = GetLength();
            return length < Tolerance ? Zero : Divide(length);
        }

        public bool IsZeroLength() => GetLength() < Tolerance;

        public bool IsUnitLength() => Math.Abs(GetLength() - 1.0) < Tolerance;

        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, Tolerance);

        public bool IsAlmostEqualTo(XYZ source, double tolerance) =>
            Math.Abs(X - source.X) <= tolerance && Math.Abs(Y - source.Y) <= tolerance && Math.Abs(Z - source.Z) <= tolerance;

        /// <summary>The angle between the two vectors, from 0 to pi.</summary>
        public double AngleTo(XYZ source) =>
            Math.Atan2(CrossProduct(source).GetLength(), DotProduct(source));

        /// <summary>The angle from this vector to the other one, both projected on the plane, counter-clockwise about the normal, from 0 to 2 pi.</summary>
        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            XYZ n = normal.Normalize();
            XYZ a = Subtract(n.Multiply(DotProduct(n)));
            XYZ b = right.Subtract(n.Multiply(right.DotProduct(n)));
            double angle = Math.Atan2(n.DotProduct(a.CrossProduct(b)), a.DotProduct(b));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public static XYZ operator -(XYZ left, XYZ right) => left.Subtract(right);

        public static XYZ operator *(XYZ left, double value) => left.Multiply(value);

        public static XYZ operator *(double value, XYZ right) => right.Multiply(value);

        public static XYZ operator +(XYZ left, XYZ right) => left.Add(right);

        public static XYZ operator /(XYZ left, double value) => left.Divide(value);

        public static XYZ operator -(XYZ source) => source.Negate();

        public override string ToString() => $"({X}, {Y}, {Z})";
    }
}
