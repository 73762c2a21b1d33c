/*
 * Holds a 2D or 3D point as a list of IfcLengthMeasure values, writes it as a STEP Part 21 (P21)
 * record, and adds point arithmetic and tolerance-based comparison. The array constructor is the
 * only place that sets the dimension, and the other value constructors pass through it. The
 * operators branch on Coordinates.Count and build a new point of the same dimension. Mixing a 2D
 * point with a 3D point makes the arithmetic throw and the comparison return false. Equals and !=
 * defer to ==, and GetHashCode depends only on the dimension, so it stays consistent with the
 * tolerant equality.
 */
namespace IFC2X3
{
    using EbInstanceModel;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System;

    /// <summary>
    /// http://www.steptools.com/library/standard/ifc_2x3_tc1.pdf - IfcCartesianPoint
    /// </summary>
    public class IfcCartesianPoint : IfcPoint
    {
        /// <summary>
        /// Holds two or three coordinates when filled by a value constructor; the parameterless
        /// constructor leaves it null, and then ToString, the operators and WriteToP21 fail when
        /// they read it.
        /// </summary>
        [ImmediateAttribute]
        public List<IfcLengthMeasure> Coordinates;

        public IfcCartesianPoint()
            : base()
        {
        }

        /// <summary>
        /// Writes the runtime type name in upper case, so this type writes IFCCARTESIANPOINT, and
        /// lets the list extension write the coordinates between the parentheses.
        /// </summary>
        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            this.Coordinates.WriteToP21(p21File);
            p21File.Write(")");
        }

        public IfcCartesianPoint(IEnumerable<double> point)
            : this(point.ToArray())
        {
        }

        /// <summary>
        /// Copies the values into a new list, relying on doubles converting to IfcLengthMeasure;
        /// later changes to the array do not reach the point.
        /// </summary>
        public IfcCartesianPoint(double[] point)
        {
            // Only lengths 2 and 3 are accepted; any other length, including an empty array,
            // throws IndexOutOfRangeException, and a null array throws NullReferenceException when
            // Length is read.
            if (point.Length == 2)
                this.Coordinates = new List<IfcLengthMeasure>() { point[0], point[1] };
            else if (point.Length == 3)
                this.Coordinates = new List<IfcLengthMeasure>() { point[0], point[1], point[2] };
            else
                throw new IndexOutOfRangeException();
        }

        public IfcCartesianPoint(double x, double y, double z)
            : this(new double[] { x, y, z })
        {
        }

        public IfcCartesianPoint(double x, double y)
            : this(new double[] { x, y })
        {
        }

        /// <summary>
        /// Formats two or three coordinates to three decimals, e.g. (1.000, 2.500, 0.000).
        /// </summary>
        public override string ToString()
        {
            if (this.Coordinates.Count == 2)
                return String.Format("({0:0.000}, {1:0.000})", this.Coordinates[0], this.Coordinates[1]);
            return String.Format("({0:0.000}, {1:0.000}, {2:0.000})", this.Coordinates[0], this.Coordinates[1], this.Coordinates[2]);
        }

        #region point and vector math
        /// <summary>
        /// Point + Point
        /// </summary>
        public static IfcCartesianPoint operator +(IfcCartesianPoint p1, IfcCartesianPoint p2)
        {
            // Adds component-wise, relying on the measures converting back to double, e.g.
            // (1,2)+(3,4) gives a new 2D point (4,6); neither operand changes.
            if (p1.Coordinates.Count == 2 && p2.Coordinates.Count == 2)
            {
                return new IfcCartesianPoint(p1.Coordinates[0] + p2.Coordinates[0],
                                      p1.Coordinates[1] + p2.Coordinates[1]);
            }
            if (p1.Coordinates.Count == 3 && p2.Coordinates.Count == 3)
            {
                return new IfcCartesianPoint(p1.Coordinates[0] + p2.Coordinates[0],
                                      p1.Coordinates[1] + p2.Coordinates[1],
                                      p1.Coordinates[2] + p2.Coordinates[2]);
            }
            // Reached when the dimensions differ, e.g. a 2D point plus a 3D point.
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Vector - Vector
        /// </summary>
        public static IfcCartesianPoint operator -(IfcCartesianPoint p1, IfcCartesianPoint p2)
        {
            // Subtracts component-wise, e.g. (5,5,5)-(1,2,3) gives (4,3,2).
            if (p1.Coordinates.Count == 2 && p2.Coordinates.Count == 2)
                return new IfcCartesianPoint(p1.Coordinates[0] - p2.Coordinates[0],
                                      p1.Coordinates[1] - p2.Coordinates[1]);
            if (p1.Coordinates.Count == 3 && p2.Coordinates.Count == 3)
                return new IfcCartesianPoint(p1.Coordinates[0] - p2.Coordinates[0],
                                      p1.Coordinates[1] - p2.Coordinates[1],
                                      p1.Coordinates[2] - p2.Coordinates[2]);
            throw new System.InvalidOperationException();
        }
        #endregion

        #region comparison of points
        /// <summary>
        /// Point == Point
        /// </summary>
        public static bool operator ==(IfcCartesianPoint p1, IfcCartesianPoint p2)
        {
            // Null checks use ReferenceEquals, because comparing with == here would call this
            // operator again and recurse.
            var p1null = object.ReferenceEquals(p1, null);
            var p2null = object.ReferenceEquals(p2, null);
            if (p1null & p2null)
                return true;
            if (p1null | p2null)
                return false;
            // Compares the squared distance with 0.0001, so points up to 0.01 apart count as
            // equal, e.g. (0,0) and (0.006,0.008) give 0.000036+0.000064=0.0001, which is equal.
            if (p1.Coordinates.Count == 2 && p2.Coordinates.Count == 2)
            {
                return (((p1.Coordinates[0] - p2.Coordinates[0]) * (p1.Coordinates[0] - p2.Coordinates[0]) +
                         (p1.Coordinates[1] - p2.Coordinates[1]) * (p1.Coordinates[1] - p2.Coordinates[1])) <= 0.0001);
            }
            if (p1.Coordinates.Count == 3 && p2.Coordinates.Count == 3)
            {
                return (((p1.Coordinates[0] - p2.Coordinates[0]) * (p1.Coordinates[0] - p2.Coordinates[0]) +
                         (p1.Coordinates[1] - p2.Coordinates[1]) * (p1.Coordinates[1] - p2.Coordinates[1]) +
                         (p1.Coordinates[2] - p2.Coordinates[2]) * (p1.Coordinates[2] - p2.Coordinates[2])) <= 0.0001);
            }
            // Points of different dimension are never equal.
            return false;
        }

        /// <summary>
        /// Point != Point
        /// </summary>
        public static bool operator !=(IfcCartesianPoint p1, IfcCartesianPoint p2)
        {
            return !(p1 == p2);
        }

        public override bool Equals(object obj)
        {
            IfcCartesianPoint p2 = obj as IfcCartesianPoint;
            // The cast makes this call the overloaded ==, which returns true here only when the
            // as-cast produced null.
            if (p2 == (IfcCartesianPoint)null)
                return false;
            return this == p2;
        }

        /// <summary>
        /// Returns the coordinate count, since points equal within tolerance must hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Points with null Coordinates hash to 0.
            return this.Coordinates == null ? 0 : this.Coordinates.Count;
        }
        #endregion
    }
}
