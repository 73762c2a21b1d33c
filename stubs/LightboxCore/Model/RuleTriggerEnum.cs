// Stands in for the association engine library: RuleTriggerEnum, what starts a rule.
namespace LightboxCore.Model
{
    public enum RuleTriggerEnum
    {
        RULE_TRIGGER_CHANGES,
        RULE_TRIGGER_ASSOCIATION
    }
}
