// Stands in for the association engine library: DefaultRulesManager, reads the rules from an XML file
// (<Rules><Rule Id Name Description Trigger Assembly Class Method Parameters/></Rules>); a missing file gives no rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LightboxCore.Model;

namespace LightboxCore.Services
{
    public class DefaultRulesManager : IRulesManager
    {
        private readonly List<Rule> _rules = new List<Rule>();

        public DefaultRulesManager(string rulesFilePath, string rulesFileName)
        {
            string file = string.IsNullOrEmpty(rulesFilePath) ? rulesFileName : Path.Combine(rulesFilePath, rulesFileName ?? string.Empty);
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return;
            foreach (var e in XDocument.Load(file).Root.Elements("Rule"))
            {
                Enum.TryParse((string)e.Attribute("Trigger"), out RuleTriggerEnum trigger);
                _rules.Add(new Rule
                {
                    Id = Guid.Parse((string)e.Attribute("Id")),
                    Name = (string)e.Attribute("Name"),
                    Description = (string)e.Attribute("Description"),
                    Trigger = trigger,
                    ActionAssembly = (string)e.Attribute("Assembly"),
                    ActionClass = (string)e.Attribute("Class"),
                    ActionMethod = (string)e.Attribute("Method"),
                    ActionParameters = (string)e.Attribute("Parameters")
                });
            }
        }

        public IList<Guid> GetRulesIds() => _rules.Select(r => r.Id).ToList();

        public Rule GetRuleById(Guid id) => _rules.FirstOrDefault(r => r.Id == id);

        public IEnumerable<Rule> GetRulesByTrigger(RuleTriggerEnum trigger) => _rules.Where(r => r.Trigger == trigger).ToList();
    }
}
