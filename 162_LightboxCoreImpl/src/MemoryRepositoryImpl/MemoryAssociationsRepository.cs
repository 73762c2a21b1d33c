/*
 * Looks up a project's in-memory associations by local id, by external id within a reference, by
 * reference, or by rules set. Each search scans every stored association through the base
 * enumerator, so results are copies, and ToList fixes them at call time. RemoveByReference passes
 * those copies to the base class, which matches them back by core hash.
 */
using System.Collections.Generic;
using System.Linq;
using LightboxCore.Model;
using LightboxCore.Repository;

namespace LightboxCoreImpl.MemoryRepositoryImpl
{
    public class MemoryAssociationsRepository : MemoryRepository<Association>, IAssociationsRepository
    {
        public MemoryAssociationsRepository(string projectId) : base(projectId)
        {
        }

        public IEnumerable<Association> FindByLocalId(string localId) => this.Where(a => a.LocalId == localId).ToList();

        public IEnumerable<Association> FindByExternalId(int referenceId, string externalId) => this.Where(a => a.ReferenceId == referenceId && a.ExternalId == externalId).ToList();

        public IEnumerable<Association> FindByExternalReferenceId(int referenceId) => this.Where(a => a.ReferenceId == referenceId).ToList();

        public IEnumerable<Association> FindByReference(int referenceId) => FindByExternalReferenceId(referenceId);

        public IEnumerable<Association> FindByRulesSetId(int rulesSetId) => this.Where(a => a.RulesSetId == rulesSetId).ToList();

        public void RemoveByReference(int referenceId) => RemoveRange(FindByExternalReferenceId(referenceId));
    }
}
