// Stands in for the association engine library: IRulesExecutor, runs rules on changes and associations.
using System.Collections.Generic;
using LightboxCore.Model;

namespace LightboxCore.Services
{
    public interface IRulesExecutor
    {
        ErrorCode Execute(Rule rule, object[] args);
        ErrorCode ExecuteAllRules(string lightboxProjectId, int referenceId, IEnumerable<ChangeInfo> changes);
        ErrorCode ExecuteAllRules(string lightboxProjectId, ChangesStatus changesStatus);
        ErrorCode ExecuteRulesByTrigger(string lightboxProjectId, RuleTriggerEnum trigger, string localElementId);
    }
}
