/*
 * Picks the in-memory repository class that matches the requested entity type and creates it for
 * the project.
 */
using LightboxCore.Model;
using LightboxCore.Repository;

namespace LightboxCoreImpl.MemoryRepositoryImpl
{
    /// <summary>Makes the engine's in-memory repositories of a project.</summary>
    public class MemoryRepositoryFactory : IRepositoryFactory
    {
        public IRepository<T> Create<T>(string projectId)
        {
            object repo = null;
            if (typeof(T) == typeof(Association))
                repo = new MemoryAssociationsRepository(projectId);
            else if (typeof(T) == typeof(Reference))
                repo = new MemoryReferencesRepository(projectId);
            else if (typeof(T) == typeof(ElementsGroup))
                repo = new MemoryElementsGroupsRepository(projectId);
            else if (typeof(T) == typeof(ChangeInfo))
                repo = new MemoryChangesRepository(projectId);
            else if (typeof(T) == typeof(RulesSet))
                repo = new MemoryRulesSetsRepository(projectId);
            // A type not listed gives null. Each call makes a new, empty repository, so data is
            // shared only through the instance a caller keeps.
            return repo as IRepository<T>;
        }
    }
}
