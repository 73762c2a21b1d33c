/*
 * Wraps one null-checked Point3d as an origin point, stored under the origin key.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Math;
using Autodesk.AECDM.DataTypes.Utility;

namespace Autodesk.AECDM.DataTypes.Aec;
public sealed class OriginPoint : GenericComplexSingle
{
    public OriginPoint(Point3d originPoint)
        : base(TypeIds.Aec.OriginPoint)
    {
        originPoint.ThrowIfNull(nameof(originPoint));
        AddProperty(PropertyKeys.Origin, originPoint);
    }
}
