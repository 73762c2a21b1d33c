// Stand-in for the CAD host's data-model API: BasicGeolocation, a geolocation by a geographic point, a datum and a rotation.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Geolocation
{
    public class BasicGeolocation : GeolocationBase
    {
        private GeographicalCoordinate m_point = new GeographicalCoordinate(0, 0, 0);
        private readonly Dictionary<CrsEncodingType, string> m_pointCrs = new Dictionary<CrsEncodingType, string>();

        public double Rotation { get; set; }

        public void SetGeographicReferencePoint(GeographicalCoordinate point) => m_point = point;

        public GeographicalCoordinate GetGeographicReferencePoint() => m_point;

        public IDictionary<CrsEncodingType, string> GetGeographicReferencePointCRS() => new Dictionary<CrsEncodingType, string>(m_pointCrs);
        public void AddGeographicReferencePointCRS(CrsEncodingType encoding, string definition) => m_pointCrs[encoding] = definition;
    }
}
