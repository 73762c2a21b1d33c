// Stand-in for the CAD host's data-model API: GBXMLExportOptions, the options of a gbXML export.
namespace Autodesk.Revit.DB
{
    public class GBXMLExportOptions : APIObject
    {
        public ForceGbxmlExportMode ForceGbXMLExport { get; set; }
    }
}
