/*
 * Common base for geometry values; it only forwards the type id.
 */
using Autodesk.AECDM.DataTypes.Utility;

namespace Autodesk.AECDM.DataTypes.Geometry
{
    public abstract class Geometry : GenericComplexSingle
    {
        public Geometry(string typeId) : base(typeId) { }
    }
}
