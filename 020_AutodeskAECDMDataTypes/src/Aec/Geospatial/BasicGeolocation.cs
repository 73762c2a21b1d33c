/*
 * Adds a geographic reference point, the CRS set that point is expressed in, and an optional
 * rotation. These sit on top of the common geolocation fields, which the base constructor writes
 * first.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.TraversalAPI;

namespace Autodesk.AECDM.DataTypes.Aec.Geospatial;
public sealed class BasicGeolocation : Geolocation
{
    public BasicGeolocation(GeolocationData data,
        GeographicCoordinate geographicReferencePoint,
        CrsEncodingSet geographicReferencePointCRS,
        double? rotation)
        : base(data, TypeIds.Aec.Geospatial.BasicGeolocation)
    {
        AddProperty(PropertyKeys.BasicGeolocation_GeographicReferencePoint, geographicReferencePoint);
        AddProperty(PropertyKeys.BasicGeolocation_GeographicReferencePointCRS, geographicReferencePointCRS);

        // A rotation of 0.0 is still stored; only null leaves it out.
        if (rotation.HasValue)
        {
            AddProperty(PropertyKeys.BasicGeolocation_Rotation, new PrimitiveSingle<double>(rotation.Value));
        }
    }
}
