// Stand-in for the CAD host's data-model API: RoutingConditions.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class RoutingConditions
    {
        public RoutingConditions(RoutingPreferenceErrorLevel errorLevel) { PreferenceErrorLevel = errorLevel; }
        public RoutingPreferenceErrorLevel PreferenceErrorLevel { get; }
        internal List<RoutingCondition> Conditions { get; } = new List<RoutingCondition>();
        public void AppendCondition(RoutingCondition condition) => Conditions.Add(condition);
    }
}
