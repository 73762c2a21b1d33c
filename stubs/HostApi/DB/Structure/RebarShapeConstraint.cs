// Stand-in for the CAD host's data-model API: RebarShapeConstraint, a dimension of a shape bound to a parameter.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarShapeConstraint : APIObject
    {
        public RebarShapeConstraint(ElementId paramId) => ParamId = paramId;

        private ElementId ParamId { get; }

        public ElementId GetParamId() => ParamId;
    }
}
