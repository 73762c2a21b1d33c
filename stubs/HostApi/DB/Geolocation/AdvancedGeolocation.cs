// Stand-in for the CAD host's data-model API: AdvancedGeolocation, a geolocation on a projected coordinate system.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Geolocation
{
    public class AdvancedGeolocation : GeolocationBase
    {
        private readonly Dictionary<CrsEncodingType, string> m_baseCrs = new Dictionary<CrsEncodingType, string>();
        private readonly Dictionary<CrsEncodingType, string> m_baseVerticalCrs = new Dictionary<CrsEncodingType, string>();

        public double CombinedScaleFactor { get; set; } = 1.0;

        public XYZ ReferencePoint { get; set; } = XYZ.Zero;

        public XYZ LocalReferencePoint { get; set; } = XYZ.Zero;

        public double EllipsoidHeight { get; set; }
        public double Rotation { get; set; }
        public IDictionary<CrsEncodingType, string> GetBaseCoordinateReferenceSystem() => new Dictionary<CrsEncodingType, string>(m_baseCrs);
        public IDictionary<CrsEncodingType, string> GetBaseVerticalCoordinateReferenceSystem() => new Dictionary<CrsEncodingType, string>(m_baseVerticalCrs);

        public ScaleFactorEstimationMethod ScaleFactorEstimationMethod { get; set; }

        public void AddBaseCoordinateReferenceSystem(CrsEncodingType encoding, string definition) => m_baseCrs[encoding] = definition;

        public void AddBaseVerticalCoordinateReferenceSystem(CrsEncodingType encoding, string definition) => m_baseVerticalCrs[encoding] = definition;

        public string GetBaseCoordinateReferenceSystem(CrsEncodingType encoding) => m_baseCrs.TryGetValue(encoding, out string d) ? d : "";
    }
}
