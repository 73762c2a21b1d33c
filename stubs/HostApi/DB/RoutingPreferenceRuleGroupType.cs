// Stand-in for the CAD host's data-model API: RoutingPreferenceRuleGroupType.
namespace Autodesk.Revit.DB
{
    public enum RoutingPreferenceRuleGroupType
    {
        Undefined = -1,
        Segments,
        Elbows,
        Junctions,
        Crosses,
        Transitions,
        Unions,
        MechanicalJoints,
        TransitionsRectangularToRound,
        TransitionsRectangularToOval,
        TransitionsOvalToRound,
        Caps
    }
}
