/*
 * Builds the axis-representation component from a single curve. The curve is null-checked and
 * tagged AnyOf the curve base type id, then stored under the curve key.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Geometry.Curve;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Aec;

public sealed class AxisRepresentationComponent : GenericComplexSingle
{
    public AxisRepresentationComponent(Curve curve)
        : base(TypeIds.Aec.Component.Representation.Axis)
    {
        curve.ThrowIfNull(nameof(curve));
        curve.SetTypeInfo(curveTypeInfo);

        AddProperty(PropertyKeys.Curve, curve);
    }


    /// <summary>
    /// Static, so it is built once and shared by every instance; static initialization finishes
    /// before any constructor reads it.
    /// </summary>
    private static readonly PropertyTypeInfo curveTypeInfo
        = PropertyTypeInfo.AnyOf(TypeIds.Geometry.Curve.Base);
}
