/*
 * Holds latitude, longitude and ellipsoid height as three double properties. No range checks are
 * applied, so any double, including NaN, is stored as given.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI;

namespace Autodesk.AECDM.DataTypes.Aec.Geospatial;
public sealed class GeographicCoordinate : GenericComplexSingle
{
    public GeographicCoordinate(double latitude, double longitude, double ellipsoidHeight)
        : base(TypeIds.Aec.Geospatial.GeographicCoordinate)
    {
        AddProperty(PropertyKeys.GeographicCoordinate_Latitude, new PrimitiveSingle<double>(latitude));
        AddProperty(PropertyKeys.GeographicCoordinate_Longitude, new PrimitiveSingle<double>(longitude));
        AddProperty(PropertyKeys.GeographicCoordinate_EllipsoidHeight, new PrimitiveSingle<double>(ellipsoidHeight));
    }
}
