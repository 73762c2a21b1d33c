// Stand-in for the CAD host's data-model API: BooleanOperationsUtils; the stand-in's solids are not combined.
namespace Autodesk.Revit.DB
{
    public static class BooleanOperationsUtils
    {
        public static Solid ExecuteBooleanOperation(Solid solid0, Solid solid1, BooleanOperationsType booleanType) =>
            throw Structure.ReinforcementUtils.NotModeled("Boolean operations on solids");
    }
}
