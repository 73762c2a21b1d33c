// Stand-in for the CAD host's data-model API: Geolocation.CoordinateReferenceSystem, a coordinate reference system by its encodings.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Geolocation
{
    public class CoordinateReferenceSystem : APIObject
    {
        public IDictionary<CrsEncodingType, string> Encodings { get; } = new Dictionary<CrsEncodingType, string>();
    }
}
