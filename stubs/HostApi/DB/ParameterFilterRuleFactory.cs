// Stand-in for the CAD host's data-model API: ParameterFilterRuleFactory, the parameter rules the add-ins build.
namespace Autodesk.Revit.DB
{
    public static class ParameterFilterRuleFactory
    {
        public static FilterRule CreateEqualsRule(ElementId parameter, int value) => new FilterIntegerEqualsRule(parameter, value);
    }
}
