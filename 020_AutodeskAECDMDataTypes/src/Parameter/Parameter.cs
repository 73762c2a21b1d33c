/*
 * Abstract base for parameter values; it only forwards the concrete type id.
 */
using Autodesk.AECDM.DataTypes.Utility;

namespace Autodesk.AECDM.DataTypes.Parameter
{
    public abstract class Parameter : GenericComplexSingle
    {
        public Parameter(string concreteTypeId) : base(concreteTypeId) { }
    }
}
