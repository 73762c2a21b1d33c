// Stand-in for the CAD host's data-model API: ConceptualConstructionType, a construction type of conceptual masses.
namespace Autodesk.Revit.DB.Analysis
{
    public class ConceptualConstructionType : ElementType
    {
    }
}
