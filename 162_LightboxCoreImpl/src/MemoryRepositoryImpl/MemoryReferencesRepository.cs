/*
 * Holds a project's references in memory and numbers a new one from the highest stored id,
 * starting at 0.
 */
using System.Collections.Generic;
using System.Linq;
using LightboxCore.Model;
using LightboxCore.Repository;

namespace LightboxCoreImpl.MemoryRepositoryImpl
{
    public class MemoryReferencesRepository : MemoryRepository<Reference>, IReferencesRepository
    {
        public MemoryReferencesRepository(string projectId) : base(projectId)
        {
        }

        protected override void AssignId(Reference entity, IEnumerable<Reference> existing)
        {
            if (entity.Id < 0)
                entity.Id = existing.Select(r => r.Id).DefaultIfEmpty(-1).Max() + 1;
        }

        /// <summary>
        /// Reads the stored entities directly, without copies, and gives -1 when no reference has
        /// this project and lineage.
        /// </summary>
        public int FindReferenceId(string projectId, string lineageId) => Stored.FirstOrDefault(r => r.ProjectId == projectId && r.LineageId == lineageId)?.Id ?? -1;

        public Reference FindById(int id) => this.FirstOrDefault(r => r.Id == id);
    }
}
