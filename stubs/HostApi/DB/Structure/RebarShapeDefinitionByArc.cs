// Stand-in for the CAD host's data-model API: RebarShapeDefinitionByArc, an arc, lapped circle or spiral shape.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarShapeDefinitionByArc : RebarShapeDefinition
    {
        public RebarShapeDefinitionByArc(RebarShapeDefinitionByArcType type) => Type = type;

        public RebarShapeDefinitionByArcType Type { get; }
    }
}
