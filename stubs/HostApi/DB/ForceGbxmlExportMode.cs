// Stand-in for the CAD host's data-model API: ForceGbxmlExportMode, which exporter a gbXML export is forced to use.
namespace Autodesk.Revit.DB
{
    public enum ForceGbxmlExportMode
    {
        None,
        AIM,
        ATF,
        forceCO2calculation
    }
}
