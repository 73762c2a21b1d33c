// Stand-in for the CAD host's data-model API: gbXMLExportBuildingEnvelope, how a gbXML export finds the building's envelope.
namespace Autodesk.Revit.DB.Analysis
{
    public enum gbXMLExportBuildingEnvelope
    {
        UseFunctionParameter,
        IdentifyExteriorElements,
        gbXMLSurfacesAtAnGivenHeight
    }
}
