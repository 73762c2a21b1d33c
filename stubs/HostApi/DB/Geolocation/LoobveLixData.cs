// Stand-in for the CAD host's data-model API: LoobveLixData, a request to read a geolocation from its JSON (a derived one with its bases).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Geolocation
{
    public class LoobveLixData : GeolocationData
    {
        private readonly List<GeolocationJsonRecord> m_records;

        public LoobveLixData(string geolocationJson, IEnumerable<GeolocationJsonRecord> derivedGeolocationJsonData = null, Services.UnitConversionOptions units = null) : base(units)
        {
            GeolocationJson = geolocationJson;
            m_records = derivedGeolocationJsonData?.ToList() ?? new List<GeolocationJsonRecord>();
        }

        public string GeolocationJson { get; }

        public IList<GeolocationJsonRecord> GetDerivedGeolocationJsonData() => m_records.ToList();
    }
}
