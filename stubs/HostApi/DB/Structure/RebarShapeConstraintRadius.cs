// Stand-in for the CAD host's data-model API: RebarShapeConstraintRadius, the radius of an arc shape bound to a parameter.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarShapeConstraintRadius : RebarShapeConstraint
    {
        public RebarShapeConstraintRadius(ElementId paramId) : base(paramId)
        {
        }
    }
}
