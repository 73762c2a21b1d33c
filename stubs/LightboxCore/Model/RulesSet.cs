// Stands in for the association engine library: RulesSet, the rules an association runs.
using System;
using System.Collections.Generic;

namespace LightboxCore.Model
{
    public class RulesSet
    {
        public int Id { get; set; } = -1;
        public List<Guid> Rules { get; set; } = new List<Guid>();

        public RulesSet Copy()
        {
            var copy = (RulesSet)MemberwiseClone();
            copy.Rules = new List<Guid>(Rules ?? new List<Guid>());
            return copy;
        }
    }
}
