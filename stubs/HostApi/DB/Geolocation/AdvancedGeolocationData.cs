// Stand-in for the CAD host's data-model API: AdvancedGeolocationData, a request for a geolocation on a projected coordinate system.
namespace Autodesk.Revit.DB.Geolocation
{
    public class AdvancedGeolocationData : GeolocationData
    {
        private readonly GeolocationBoundingBox m_extent;

        public AdvancedGeolocationData(string baseCrsIdentifier, GeolocationBoundingBox extent = null, Services.UnitConversionOptions units = null) : base(units)
        {
            BaseCrsIdentifier = baseCrsIdentifier;
            m_extent = extent ?? new GeolocationBoundingBox();
        }

        public string BaseCrsIdentifier { get; }

        public XYZ ReferencePoint { get; set; } = XYZ.Zero;

        public XYZ LocalReferencePoint { get; set; } = XYZ.Zero;

        public double Rotation { get; set; }

        public bool ForceUnityScaleOption { get; set; } = true;

        public double CombinedScaleFactor { get; set; } = 1.0;

        public double EllipsoidHeight { get; set; }

        public ScaleFactorEstimationMethod ScaleFactorEstimationMethod { get; set; }

        public GeolocationBoundingBox GetExtent() => m_extent;
    }
}
