// Stand-in for the CAD host's data-model API: RebarShapeDefinitionBySegments, a shape made of straight segments.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarShapeDefinitionBySegments : RebarShapeDefinition
    {
        public int NumberOfSegments { get; set; }
    }
}
