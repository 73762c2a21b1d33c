/*
 * Wraps one geolocation as a component. The geolocation is kept in the Geolocation property for
 * direct access, tagged OneOf four geolocation type ids, and added under the definition key.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Utility;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Aec.Geospatial;
public sealed class GeolocationInfoComponent : GenericComplexSingle
{
    /// <summary>
    /// Built once and shared. The four ids match the ones the Geolocation subclasses pass to their
    /// base.
    /// </summary>
    private static readonly PropertyTypeInfo geolocationTypeInfo
        = PropertyTypeInfo.OneOf([
            TypeIds.Aec.Geospatial.BasicGeolocation,
            TypeIds.Aec.Geospatial.AdvancedGeolocation,
            TypeIds.Aec.Geospatial.EngineeringGeolocation,
            TypeIds.Aec.Geospatial.DerivedGeolocation
        ]);

    public GeolocationInfoComponent(Geolocation geolocation)
        : base(TypeIds.Aec.Geospatial.Component.GeolocationInfo)
    {
        Geolocation = geolocation;
        geolocation.SetTypeInfo(geolocationTypeInfo);
        AddProperty(PropertyKeys.Component_GeolocationInfo_Definition, geolocation);
    }

    public Geolocation Geolocation { get; }
}
