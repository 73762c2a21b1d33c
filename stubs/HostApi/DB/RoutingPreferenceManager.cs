// Stand-in for the CAD host's data-model API: RoutingPreferenceManager, a pipe type's ordered rules by group; the first rule whose range holds the size answers.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class RoutingPreferenceManager
    {
        private readonly Dictionary<RoutingPreferenceRuleGroupType, List<RoutingPreferenceRule>> m_rules = new Dictionary<RoutingPreferenceRuleGroupType, List<RoutingPreferenceRule>>();
        private List<RoutingPreferenceRule> Group(RoutingPreferenceRuleGroupType group) =>
            m_rules.TryGetValue(group, out var rules) ? rules : m_rules[group] = new List<RoutingPreferenceRule>();
        public int GetNumberOfRules(RoutingPreferenceRuleGroupType group) => Group(group).Count;
        public RoutingPreferenceRule GetRule(RoutingPreferenceRuleGroupType group, int index) => Group(group)[index];
        public void AddRule(RoutingPreferenceRuleGroupType group, RoutingPreferenceRule rule) => Group(group).Add(rule);
        /// <summary>
        /// Only the first condition's diameter (zero with none) is tested, inclusively, against
        /// each rule's own range; Revit weighs every appended condition against the rules'
        /// criteria.
        /// </summary>
        public ElementId GetMEPPartId(RoutingPreferenceRuleGroupType group, RoutingConditions conditions)
        {
            double size = conditions.Conditions.FirstOrDefault()?.NominalDiameter ?? 0;
            return Group(group).FirstOrDefault(r => size >= r.MinimumSize && size <= r.MaximumSize)?.MEPPartId ?? ElementId.InvalidElementId;
        }
    }
}
