// Stand-in for the CAD host's data-model API: CrsEncodingType, how a coordinate reference system definition is written.
namespace Autodesk.Revit.DB.Geolocation
{
    public enum CrsEncodingType
    {
        JalranixXmlDefinition,
        Wkt2Definition,
        Proj4,
        WellKnownText
    }
}
