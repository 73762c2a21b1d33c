/*
 * Wraps one Matrix44d as a linear coordinate operation under the transform key. DerivedGeolocation
 * limits its deriving operation to this type id.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Math;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Aec.Geospatial;

public sealed class CoordinateOperation_3dLinearTransform : Utility.GenericComplexSingle
{
    public CoordinateOperation_3dLinearTransform(Matrix44d transform)
        : base(TypeIds.Aec.Geospatial.CoordinateOperation_3dLinearTransform)
    {
        AddProperty(PropertyKeys.CoordinateOperation_3dLinearTransform_Transform, transform);
    }
}
