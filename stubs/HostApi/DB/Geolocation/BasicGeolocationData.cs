// Stand-in for the CAD host's data-model API: BasicGeolocationData, a request for a geolocation by a geographic point and a datum.
namespace Autodesk.Revit.DB.Geolocation
{
    public class BasicGeolocationData : GeolocationData
    {
        private readonly GeographicalCoordinate m_point;

        public BasicGeolocationData(GeographicalCoordinate point, Services.UnitConversionOptions units = null) : base(units) => m_point = point;

        public string DatumIdentifier { get; set; } = "WGS84";

        public double Rotation { get; set; }

        public double ExtentLength { get; set; } = double.NaN;

        public double ExtentWidth { get; set; } = double.NaN;

        public GeographicalCoordinate GetGeographicReferencePoint() => m_point;
    }
}
