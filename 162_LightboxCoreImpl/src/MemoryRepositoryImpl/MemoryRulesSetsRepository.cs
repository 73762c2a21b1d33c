/*
 * Holds a project's rule sets in memory and numbers a new one from the highest stored id, starting
 * at 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LightboxCore.Model;
using LightboxCore.Repository;

namespace LightboxCoreImpl.MemoryRepositoryImpl
{
    public class MemoryRulesSetsRepository : MemoryRepository<RulesSet>, IRulesSetsRepository
    {
        public MemoryRulesSetsRepository(string projectId) : base(projectId)
        {
        }

        protected override void AssignId(RulesSet entity, IEnumerable<RulesSet> existing)
        {
            if (entity.Id < 0)
                entity.Id = existing.Select(s => s.Id).DefaultIfEmpty(-1).Max() + 1;
        }

        /// <summary>
        /// A rule set matches only when its rules are in the same order as the given list; -1 when
        /// none matches.
        /// </summary>
        public int FindRulesSetId(IList<Guid> rules) => Stored.FirstOrDefault(s => s.Rules.SequenceEqual(rules))?.Id ?? -1;

        public RulesSet FindById(int id) => this.FirstOrDefault(s => s.Id == id);
    }
}
