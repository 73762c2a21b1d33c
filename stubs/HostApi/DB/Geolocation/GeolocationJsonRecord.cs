// Stand-in for the CAD host's data-model API: GeolocationJsonRecord, a geolocation's JSON with the id other geolocations refer to it by.
namespace Autodesk.Revit.DB.Geolocation
{
    public class GeolocationJsonRecord
    {
        private ForgeTypeId m_linearUnit = UnitTypeId.Meters;

        public string Json { get; set; } = "";

        public string ReferenceId { get; set; } = "";

        public void SetLinearUnit(ForgeTypeId linearUnit) => m_linearUnit = linearUnit;

        public ForgeTypeId GetLinearUnit() => m_linearUnit;
    }
}
