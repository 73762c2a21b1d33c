// Stands in for the association engine library: Rule, a named action (a method of an assembly) run on changes or associations.
using System;

namespace LightboxCore.Model
{
    public class Rule
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public RuleTriggerEnum Trigger { get; set; }
        public string ActionAssembly { get; set; }
        public string ActionClass { get; set; }
        public string ActionMethod { get; set; }
        public string ActionParameters { get; set; }
    }
}
