// Stand-in for the CAD host's data-model API: BooleanOperationsType.
namespace Autodesk.Revit.DB
{
    public enum BooleanOperationsType
    {
        Union,
        Difference,
        Intersect
    }
}
