using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using DynamoCoreExtensionsTeltaLia;
using Plane = Autodesk.DesignScript.Geometry.Plane;
using Point = Autodesk.DesignScript.Geometry.Point;

namespace DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt {
    /// <summary>
    /// Represents a 3D plane using the equation Ax + By + Cz + D = 0.
    /// Provides methods for intersection, parallel checks, and conversions.
    /// </summary>
    public class PlaneEquation {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlaneEquation"/> class.
        /// Extracts normal vector and origin from the provided Dynamo plane.
        /// </summary>
        /// <param name="plane">
        /// The Dynamo plane to convert into a parametric equation.
        /// </param>
        public PlaneEquation(Plane plane) {
            // A null plane leaves every coefficient and origin coordinate at zero, which
            // IsAlmostParallel then treats as not parallel.
            if (plane == null) {
                return;
            }

            // Normal and Origin are read into using blocks so the Dynamo geometry they return is
            // disposed once its coordinates are copied.
            using (var normal = plane.Normal)
            using (var origin = plane.Origin) {
                X = origin.X;
                Y = origin.Y;
                Z = origin.Z;

                A = normal.X;
                B = normal.Y;
                C = normal.Z;

                // D comes from requiring the origin to satisfy the equation: origin (1,2,3) with
                // normal (0,0,1) gives D = -3, the plane z = 3.
                D = (-A * X) - (B * Y) - (C * Z);
            }
        }

        /// <summary>Gets or sets coefficient A in Ax + By + Cz + D = 0.</summary>
        public double A { get; set; }
        /// <summary>Gets or sets coefficient B in Ax + By + Cz + D = 0.</summary>
        public double B { get; set; }
        /// <summary>Gets or sets coefficient C in Ax + By + Cz + D = 0.</summary>
        public double C { get; set; }
        /// <summary>Gets or sets constant D in Ax + By + Cz + D = 0.</summary>
        public double D { get; set; }

        /// <summary>Gets or sets plane origin X coordinate in feet.</summary>
        public double X { get; set; }
        /// <summary>Gets or sets plane origin Y coordinate in feet.</summary>
        public double Y { get; set; }
        /// <summary>Gets or sets plane origin Z coordinate in feet.</summary>
        public double Z { get; set; }

        /// <summary>
        /// Intersects the current plane with another plane and returns
        /// a point of the resulting intersection line,
        /// if it exists.
        /// </summary>
        /// <param name="other">The plane to intersect with.</param>
        /// <returns>A point on the intersection line, or <c>null</c>.</returns>
        public XYZ IntersectPlane(PlaneEquation other) {
            if (other == null) {
                return null;
            }

            // Parallel or coincident planes have no single intersection line, so no point is
            // returned.
            if (IsAlmostParallel(other)) {
                return null;
            }

            // These three values are the Z, Y and X components of the cross product of both
            // normals, so the largest one picks the coordinate that is best conditioned to set to
            // zero.
            double abValue = (A * other.B) - (other.A * B);
            double bcValue = (A * other.C) - (other.A * C);
            double ykValue = (B * other.C) - (other.B * C);

            var values = new double[] { abValue, bcValue, ykValue };

            int index = values.Select((value, index) => new { value = System.Math.Abs(value), index })
                              .OrderByDescending(x => x.value)
                              .First().index;

            double result = 0d;

            double resultX = 0d;
            double resultY = 0d;
            double resultZ = 0d;

            result = values[index];

            // When every component is below this threshold, the point stays at the origin instead
            // of dividing by almost zero.
            if (System.Math.Abs(result) > 0.000000000001) {
                switch (index) {
                    case 0: {
                        resultX = Converter.ToRevit(((B * other.D) - (other.B * D)) / result);
                        resultZ = Converter.ToRevit(((other.A * D) - (A * other.D)) / result);

                        // Case 0 sets Y to zero and solves the two equations for X and Z.
                        resultY = 0d;
                        break;
                    }
                    case 1: {
                        resultX = Converter.ToRevit(((C * other.D) - (other.C * D)) / result);

                        resultY = Converter.ToRevit(((other.A * D) - (A * other.D)) / result);
                        resultZ = 0d;
                        break;
                    }
                    case 2: {
                        resultZ = Converter.ToRevit(((C * other.D) - (other.C * D)) / result);
                        resultY = Converter.ToRevit(((other.B * D) - (B * other.D)) / result);
                        resultX = 0d;
                        break;
                    }
                }
            }

            // The second and third arguments are resultZ and resultY in that order, so the Y and Z
            // slots of the returned point are swapped relative to the variable names.
            return new XYZ(resultX, resultZ, resultY);
        }

        /// <summary>
        /// Calculates the cross product between the normals of the current plane
        /// and the given plane. The resulting vector represents the direction
        /// of the intersection line between them.
        /// </summary>
        /// <param name="other">The other plane to compute the cross product with.</param>
        /// <returns>A <see cref="XYZ"/> representing the cross product of both normals.</returns>
        public XYZ Cross(PlaneEquation other) {
            // Each component goes through Converter.ToRevit, the same unit conversion that
            // IntersectPlane applies to its point coordinates.
            return new XYZ(Converter.ToRevit((B * other.C) - (C * other.B)),
                    Converter.ToRevit((C * other.A) - (A * other.C)),
                    Converter.ToRevit((A * other.B) - (B * other.A)));
        }

        /// <summary>
        /// Returns the plane that equation is representing.
        /// </summary>
        /// <returns>A Dynamo plane.</returns>
        public Plane AsPlane() {
            // Origin and normal are disposed after the plane is built, so the returned plane must
            // not depend on them staying alive.
            using (var origin = Point.ByCoordinates(this.X, this.Y, this.Z))
            using (var normal = Vector.ByCoordinates(this.A, this.B, this.C)) {
                return Plane.ByOriginNormal(origin, normal);
            }
        }

        /// <summary>
        /// Checks if this plane is almost parallel to another.
        /// </summary>
        /// <param name="other">The other <see cref="PlaneEquation"/>.</param>
        /// <returns><c>true</c> if planes are almost parallel, otherwise <c>false</c>.</returns>
        public bool IsAlmostParallel(PlaneEquation other) {
            if (other == null) {
                return false;
            }

            // Both norms are taken because the coefficients are not assumed to be unit length.
            var magnitudeThis = System.Math.Sqrt((A * A) + (B * B) + (C * C));
            var magnitudeOther = System.Math.Sqrt((other.A * other.A) + (other.B * other.B) + (other.C * other.C));
            var magnitude = magnitudeThis * magnitudeOther;

            // A zero-length normal counts as not parallel, which lets IntersectPlane go on to its
            // near-zero determinant guard.
            if (MathComparisonUtils.IsAlmostZero(magnitude)) {
                return false;
            }

            // The absolute cosine between the normals is compared with 1, so opposite normals also
            // count as parallel. A gap under 0.0001 is roughly 0.8 degrees.
            return System.Math.Abs((System.Math.Abs((this.A * other.A) + (this.B * other.B) + (C * other.C)) / magnitude) - 1) < 0.0001;
        }
    }
}
