// Stands in for the association engine library: IRepositoryFactory, makes the repositories of a project (set by the implementation library).
namespace LightboxCore.Repository
{
    public interface IRepositoryFactory
    {
        /// <summary>A new empty repository of entities of this type for the project, or null for an unknown type.</summary>
        IRepository<T> Create<T>(string projectId);
    }
}
