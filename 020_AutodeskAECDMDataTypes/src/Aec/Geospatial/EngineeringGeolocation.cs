/*
 * Adds a single unique-ID string to the common geolocation fields, which the base constructor
 * writes first.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.TraversalAPI;

namespace Autodesk.AECDM.DataTypes.Aec.Geospatial;
public sealed class EngineeringGeolocation : Geolocation
{
    public EngineeringGeolocation(GeolocationData data, string uniqueId)
        : base(data, TypeIds.Aec.Geospatial.EngineeringGeolocation)
    {
        AddProperty(PropertyKeys.EngineeringGeolocation_UniqueID, new PrimitiveSingle<string>(uniqueId));
    }
}
