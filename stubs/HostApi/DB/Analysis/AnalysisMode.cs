// Stand-in for the CAD host's data-model API: AnalysisMode, what an energy analysis is built from.
namespace Autodesk.Revit.DB.Analysis
{
    public enum AnalysisMode
    {
        ConceptualMasses,
        BuildingElements,
        ConceptualMassesAndBuildingElements,
        Schematic,
        Conceptual,
        ConceptualMassAndBuildingElement,
        RoomsAndSpaces
    }
}
