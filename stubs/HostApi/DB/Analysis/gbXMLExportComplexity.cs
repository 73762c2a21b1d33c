// Stand-in for the CAD host's data-model API: gbXMLExportComplexity, how much detail a gbXML export holds.
namespace Autodesk.Revit.DB.Analysis
{
    public enum gbXMLExportComplexity
    {
        Simple,
        SimpleWithShadingSurfaces,
        Complex,
        ComplexWithShadingSurfaces,
        ComplexWithMullionsAndShadingSurfaces
    }
}
