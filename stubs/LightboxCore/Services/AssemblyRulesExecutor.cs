// Stands in for the association engine library: AssemblyRulesExecutor, runs a rule by calling its method on a new instance of its class, found in the loaded assemblies or loaded from the rule's assembly path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LightboxCore.Model;

namespace LightboxCore.Services
{
    public class AssemblyRulesExecutor : IRulesExecutor
    {
        private readonly IRulesManager _rulesManager;

        public AssemblyRulesExecutor(IRulesManager rulesManager)
        {
            _rulesManager = rulesManager;
        }

        public ErrorCode Execute(Rule rule, object[] args)
        {
            try
            {
                Type type = FindType(rule);
                MethodInfo method = type?.GetMethod(rule.ActionMethod);
                if (method == null)
                    return ErrorCode.Failure;
                object target = method.IsStatic ? null : Activator.CreateInstance(type);
                object result = method.Invoke(target, args);
                return result is ErrorCode code ? code : ErrorCode.Success;
            }
            catch (Exception)
            {
                return ErrorCode.Failure;
            }
        }

        public ErrorCode ExecuteAllRules(string lightboxProjectId, int referenceId, IEnumerable<ChangeInfo> changes)
        {
            ErrorCode result = ErrorCode.Success;
            foreach (Rule rule in _rulesManager?.GetRulesByTrigger(RuleTriggerEnum.RULE_TRIGGER_CHANGES) ?? Enumerable.Empty<Rule>())
            {
                if (Execute(rule, new object[] { lightboxProjectId, referenceId, changes.ToList() }) == ErrorCode.Failure)
                    result = ErrorCode.Failure;
            }
            return result;
        }

        public ErrorCode ExecuteAllRules(string lightboxProjectId, ChangesStatus changesStatus)
        {
            var changes = changesStatus.ModifiedElements.Values.Concat(changesStatus.DeletedElements.Values);
            return ExecuteAllRules(lightboxProjectId, changesStatus.ReferenceId, changes);
        }

        public ErrorCode ExecuteRulesByTrigger(string lightboxProjectId, RuleTriggerEnum trigger, string localElementId)
        {
            ErrorCode result = ErrorCode.Success;
            foreach (Rule rule in _rulesManager?.GetRulesByTrigger(trigger) ?? Enumerable.Empty<Rule>())
            {
                if (Execute(rule, new object[] { lightboxProjectId, localElementId, rule.ActionParameters }) == ErrorCode.Failure)
                    result = ErrorCode.Failure;
            }
            return result;
        }

        private static Type FindType(Rule rule)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(rule.ActionClass);
                if (type != null)
                    return type;
            }
            if (!string.IsNullOrEmpty(rule.ActionAssembly) && File.Exists(rule.ActionAssembly))
                return Assembly.LoadFrom(rule.ActionAssembly).GetType(rule.ActionClass);
            return null;
        }
    }
}
