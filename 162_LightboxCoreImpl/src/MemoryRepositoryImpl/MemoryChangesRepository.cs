/*
 * Keeps a project's change records in memory; Find scans them for one reference, and
 * RemoveByReference removes that reference's records one by one through the base class.
 */
using System.Collections.Generic;
using System.Linq;
using LightboxCore.Model;
using LightboxCore.Repository;

namespace LightboxCoreImpl.MemoryRepositoryImpl
{
    public class MemoryChangesRepository : MemoryRepository<ChangeInfo>, IChangesRepository
    {
        public MemoryChangesRepository(string projectId) : base(projectId)
        {
        }

        public IEnumerable<ChangeInfo> Find(int referenceId) => this.Where(c => c.ReferenceId == referenceId).ToList();

        public void RemoveByReference(int referenceId) => RemoveRange(Find(referenceId));
    }
}
