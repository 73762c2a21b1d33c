/*
 * Holds a project's element groups in memory, numbers new ones, and finds them by reference and
 * element ids or by group id.
 */
using System.Collections.Generic;
using System.Linq;
using LightboxCore.Model;
using LightboxCore.Repository;

namespace LightboxCoreImpl.MemoryRepositoryImpl
{
    public class MemoryElementsGroupsRepository : MemoryRepository<ElementsGroup>, IElementsGroupsRepository
    {
        public MemoryElementsGroupsRepository(string projectId) : base(projectId)
        {
        }

        protected override void AssignId(ElementsGroup entity, IEnumerable<ElementsGroup> existing)
        {
            // A negative id marks a new group, which gets one more than the highest stored id, or
            // 0 when none is stored; for example, stored ids 0, 1 and 4 give 5.
            if (entity.Id < 0)
                entity.Id = existing.Select(g => g.Id).DefaultIfEmpty(-1).Max() + 1;
        }

        public ElementsGroup Find(int referenceId, IEnumerable<string> elementIds)
        {
            // Element ids are compared as sets, so their order and any duplicates in elementIds
            // make no difference.
            var ids = new SortedSet<string>(elementIds);
            return this.FirstOrDefault(g => g.ReferenceId == referenceId && g.ElementIds.SetEquals(ids));
        }

        /// <summary>
        /// A group id that is not an integer gives null.
        /// </summary>
        public ElementsGroup FindByGroupId(string groupId) => int.TryParse(groupId, out int id) ? FindByGroupId(id) : null;

        public ElementsGroup FindByGroupId(int groupId) => this.FirstOrDefault(g => g.Id == groupId);

        public IEnumerable<ElementsGroup> FindByElemIdAndRefId(string elementId, int referenceId) => this.Where(g => g.ReferenceId == referenceId && g.ElementIds.Contains(elementId)).ToList();
    }
}
