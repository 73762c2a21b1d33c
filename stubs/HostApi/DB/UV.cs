// Stand-in for the CAD host's data-model API: UV, a point or vector in 2D.
namespace Autodesk.Revit.DB
{
    public class UV : APIObject
    {
        public UV() : this(0, 0)
        {
        }

        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }

        public double V { get; }

        /// <summary>Coordinate 0 (U) or 1 (V).</summary>
        public double this[int index] => index == 0 ? U : index == 1 ? V : throw new System.IndexOutOfRangeException();

        public UV Add(UV source) => new UV(U + source.U, V + source.V);

        public UV Multiply(double value) => new UV(U * value, V * value);

        public UV Subtract(UV source) => new UV(U - source.U, V - source.V);

        public static UV operator +(UV left, UV right) => left.Add(right);

        public static UV operator -(UV left, UV right) => left.Subtract(right);

        public static UV operator *(double value, UV right) => right.Multiply(value);
    }
}
