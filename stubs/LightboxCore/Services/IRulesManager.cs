// Stands in for the association engine library: IRulesManager, the rules known to the engine.
using System;
using System.Collections.Generic;
using LightboxCore.Model;

namespace LightboxCore.Services
{
    public interface IRulesManager
    {
        IList<Guid> GetRulesIds();
        Rule GetRuleById(Guid id);
        IEnumerable<Rule> GetRulesByTrigger(RuleTriggerEnum trigger);
    }
}
