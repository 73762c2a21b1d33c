// Stand-in for the CAD host's data-model API: RebarShapeDefinitionByArcType, the kinds of arc shape.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarShapeDefinitionByArcType
    {
        Arc = 0,
        LappedCircle = 1,
        Spiral = 2,
    }
}
