// Stands in for the association engine library: IRulesSetsRepository, the rule sets associations run.
using System;
using System.Collections.Generic;
using LightboxCore.Model;

namespace LightboxCore.Repository
{
    public interface IRulesSetsRepository : IRepository<RulesSet>
    {
        /// <summary>The id of the set holding exactly these rules, -1 when there is none.</summary>
        int FindRulesSetId(IList<Guid> rules);
        RulesSet FindById(int id);
    }
}
