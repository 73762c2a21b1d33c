/*
 * Base for curves: every curve gets its range property before any subclass property.
 */
using Autodesk.AECDM.TraversalAPI;

namespace Autodesk.AECDM.DataTypes.Geometry.Curve
{
    public abstract class Curve : Geometry
    {
        public Curve(string typeId, Paramrange range) : base(typeId)
        {
            AddProperty("range", range);
        }
    }
}
