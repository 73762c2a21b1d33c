/*
 * Defines a geolocation relative to another one. The common fields come from the base constructor.
 * This body then adds a reference to the base geolocation and the linear transform that derives
 * this geolocation from it.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Aec.Geospatial;
public sealed class DerivedGeolocation : Geolocation
{
    /// <summary>
    /// A OneOf list with a single entry, so the deriving operation is tagged as allowing only the
    /// 3D linear transform type.
    /// </summary>
    private static readonly PropertyTypeInfo transformInfo
        = PropertyTypeInfo.OneOf([
            TypeIds.Aec.Geospatial.CoordinateOperation_3dLinearTransform,
        ]);

    public DerivedGeolocation(GeolocationData data,
        Data.Reference baseGeolocationReference,
        CoordinateOperation_3dLinearTransform coordinateOperation_3DLinearTransform)
        : base(data, TypeIds.Aec.Geospatial.DerivedGeolocation)
    {
        AddProperty(PropertyKeys.DerivedGeolocation_BaseGeolocation, baseGeolocationReference);

        coordinateOperation_3DLinearTransform.SetTypeInfo(transformInfo);

        AddProperty(PropertyKeys.DerivedGeolocation_DerivingOperation, coordinateOperation_3DLinearTransform);
    }
}
