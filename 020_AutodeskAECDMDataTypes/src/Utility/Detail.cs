/*
 * Holds the Concrete type info that each generic container starts with.
 */
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Utility
{
    class Detail
    {
        internal static PropertyTypeInfo DefaultTypeInfo = PropertyTypeInfo.Concrete();
    }

}
