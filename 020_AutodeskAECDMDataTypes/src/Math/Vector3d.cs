/*
 * An xyz value tagged with the vector3d type id; unlike its siblings, it is not sealed.
 */
using Autodesk.AECDM.DataTypes.Impl.Math;

namespace Autodesk.AECDM.DataTypes.Math
{
    public class Vector3d : XYZ
    {
        public Vector3d(double x, double y, double z) : base("autodesk.math:vector3d-2.0.0", x, y, z) { }
    }
}
