/*
 * Holds one exported parameter as an untyped value with a unit, a tag and a link flag. The type
 * name written to the scene and the value's text are both derived from the value's runtime type.
 * The nested vector and matrix classes keep float arrays and print them space-separated in
 * round-trip invariant form.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// One parameter value of a scene element: a number, text, flag, vector or matrix, with an
    /// optional unit, tag and link flag.
    /// </summary>
    public class SPDParameterValue
    {
        public enum Unit
        {
            UNIT_NONE,
            UNIT_FOOT,
            UNIT_INCH
        }

        public class Vec2f
        {
            public Vec2f(float x, float y) { Data = new[] { x, y }; }
            public float[] Data { get; }
            public override string ToString() { return Join(Data); }
        }

        public class Vec3f
        {
            public Vec3f(float x, float y, float z) { Data = new[] { x, y, z }; }
            public float[] Data { get; }
            public override string ToString() { return Join(Data); }
        }

        public class Vec4f
        {
            public Vec4f(float x, float y, float z, float w) { Data = new[] { x, y, z, w }; }
            public float[] Data { get; }
            public override string ToString() { return Join(Data); }
        }

        public class Vecnf
        {
            /// <summary>
            /// The given array is kept by reference, so later changes to it show in the printed
            /// value.
            /// </summary>
            public Vecnf(float[] data) { Data = data; }
            public float[] Data { get; }
            public override string ToString() { return Join(Data); }
        }

        /// <summary>A 4x4 matrix, row by row; from a transform its rows are the basis vectors and the origin.</summary>
        public class Mat4x4f
        {
            /// <summary>
            /// Starts as the identity matrix, which is also the default placement text of a
            /// LinkedElement.
            /// </summary>
            public Mat4x4f()
            {
                Data = new float[4, 4];
                for (int i = 0; i < 4; i++) Data[i, i] = 1;
            }

            /// <summary>
            /// Row-major with the translation in the last row: rows 0 to 2 take the basis vectors
            /// and row 3 the origin, while the fourth column keeps 0 0 0 1 from the identity. For
            /// example, a pure move by (5,0,0) gives a last row of 5 0 0 1.
            /// </summary>
            public Mat4x4f(Transform transform) : this()
            {
                XYZ[] rows = { transform.BasisX, transform.BasisY, transform.BasisZ, transform.Origin };
                for (int i = 0; i < 4; i++)
                {
                    Data[i, 0] = (float)rows[i].X;
                    Data[i, 1] = (float)rows[i].Y;
                    Data[i, 2] = (float)rows[i].Z;
                }
            }

            public float[,] Data { get; }

            /// <summary>
            /// Cast&lt;float&gt; walks a two-dimensional array row by row, so the text lists the 16
            /// numbers in row order.
            /// </summary>
            public override string ToString() { return Join(Data.Cast<float>()); }
        }

        private static string Join(System.Collections.Generic.IEnumerable<float> values)
        {
            // "R" with the invariant culture keeps each float's round-trip digits and a dot as the
            // decimal separator.
            return string.Join(" ", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
        }

        public SPDParameterValue()
        {
        }

        public SPDParameterValue(object value, Unit unit = Unit.UNIT_NONE)
        {
            Value = value;
            ParamUnit = unit;
        }

        public object Value { get; set; }
        public Unit ParamUnit { get; set; }
        public string ParamTag { get; set; } = string.Empty;
        public bool IsLink { get; set; }

        public string ParamUnitString
        {
            // UNIT_NONE yields null, not an empty string.
            get { return ParamUnit == Unit.UNIT_FOOT ? "foot" : ParamUnit == Unit.UNIT_INCH ? "inch" : null; }
        }

        public string ValueTypeString
        {
            get
            {
                // Types not listed here, including string and others such as short or decimal, are
                // reported as "string".
                switch (Value)
                {
                    case bool _: return "bool";
                    case int _: return "int";
                    case long _: return "int64";
                    case ulong _: return "uint64";
                    case float _: return "float";
                    case double _: return "double";
                    case Vec2f _: return "float2";
                    case Vec3f _: return "float3";
                    case Vec4f _: return "float4";
                    case Vecnf _: return "floatn";
                    case Mat4x4f _: return "float16";
                    default: return "string";
                }
            }
        }

        public override string ToString()
        {
            switch (Value)
            {
                // A null value prints as an empty string.
                case null: return string.Empty;
                case bool b: return b ? "true" : "false";
                // Numbers go through IFormattable with the invariant culture, so 1.5 is written
                // "1.5" in any locale; the vector and matrix classes are not IFormattable and fall
                // through to their own ToString.
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return Value.ToString();
            }
        }
    }
}
