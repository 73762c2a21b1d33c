// Stand-in for the CAD host's data-model API: BoundaryConditionsType, the shape of a support condition.
namespace Autodesk.Revit.DB.Structure
{
    public enum BoundaryConditionsType
    {
        Point,
        Line,
        Area
    }
}
