// Stand-in for the CAD host's data-model API: RebarShapeDefinitionByArc, an arc, lapped circle or spiral shape.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarShapeDefinitionByArc : RebarShapeDefinition
    {
        public RebarShapeDefinitionByArc(RebarShapeDefinitionByArcType type) => Type = type;

        public RebarShapeDefinitionByArcType Type { get; }

        public System.Collections.Generic.List<RebarShapeConstraint> Constraints { get; } = new System.Collections.Generic.List<RebarShapeConstraint>();

        public System.Collections.Generic.IList<RebarShapeConstraint> GetConstraints() => Constraints.ToArray();
    }
}
