/*
 * An xyz value sharing Vector3d's type id; only the C# type differs.
 */
using Autodesk.AECDM.DataTypes.Impl.Math;

namespace Autodesk.AECDM.DataTypes.Math
{
    public sealed class MeasurableVector3d : XYZ
    {
        public MeasurableVector3d(double x, double y, double z) : base("autodesk.math:vector3d-2.0.0", x, y, z) { }
    }
}
