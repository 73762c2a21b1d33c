// Stand-in for the CAD host's data-model API: GeolocationBase, a place on earth as the coordinate-system library describes it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Geolocation
{
    public class GeolocationBase : APIObject
    {
        private GeolocationJsonRecord m_record;
        private GeolocationBoundingBox m_extent = new GeolocationBoundingBox();
        private readonly List<XYZ> m_fitPoints = new List<XYZ>();
        private readonly Dictionary<CrsEncodingType, string> m_primaryCrs = new Dictionary<CrsEncodingType, string>();

        /// <summary>The geolocation as JSON, as the model stores it.</summary>
        public string Json { get => m_record?.Json ?? "{}"; set => (m_record ??= new GeolocationJsonRecord()).Json = value; }

        public string GetJson() => Json;

        public string Name { get; set; } = "";

        public string Description { get; set; } = "";

        public GeolocationJsonRecord GetJsonRepresentation() => m_record;

        public void SetJsonRepresentation(GeolocationJsonRecord record) => m_record = record;

        public GeolocationBoundingBox GetExtent() => m_extent;

        public void SetExtent(GeolocationBoundingBox extent) => m_extent = extent ?? new GeolocationBoundingBox();

        public void AddFitPoint(XYZ point) => m_fitPoints.Add(point);

        public IList<XYZ> GetFitPoints() => m_fitPoints.ToList();

        public void AddPrimaryCRS(CrsEncodingType encoding, string definition) => m_primaryCrs[encoding] = definition;

        public IDictionary<CrsEncodingType, string> GetPrimaryCrsMap() => new Dictionary<CrsEncodingType, string>(m_primaryCrs);
        public ForgeTypeId GetLinearUnit() => m_record?.GetLinearUnit() ?? UnitTypeId.Meters;
        public GeolocationType GetGeolocationType() => this switch
        {
            AdvancedGeolocation => GeolocationType.Advanced, EngineeringGeolocation => GeolocationType.Engineering,
            DerivedGeolocation => GeolocationType.Derived, _ => GeolocationType.Basic
        };
        public string GetPrimaryCRS(CrsEncodingType encoding) => m_primaryCrs.TryGetValue(encoding, out string definition) ? definition : "";
    }
}
