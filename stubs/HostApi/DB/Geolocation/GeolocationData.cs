// Stand-in for the CAD host's data-model API: GeolocationData, what a geolocation server is asked to make and hands back.
namespace Autodesk.Revit.DB.Geolocation
{
    public abstract class GeolocationData
    {
        private readonly Services.UnitConversionOptions m_units;
        private GeolocationBase m_geolocation;

        protected GeolocationData(Services.UnitConversionOptions units) => m_units = units ?? new Services.UnitConversionOptions();

        public string Name { get; set; } = "";

        public string Description { get; set; } = "";

        public Services.UnitConversionOptions GetUnits() => m_units;

        public void SetGeolocation(GeolocationBase geolocation) => m_geolocation = geolocation;

        public GeolocationBase GetGeolocation() => m_geolocation;
    }
}
