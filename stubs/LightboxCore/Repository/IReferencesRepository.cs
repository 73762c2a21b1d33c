// Stands in for the association engine library: IReferencesRepository, the models a project's associations point into.
using LightboxCore.Model;

namespace LightboxCore.Repository
{
    public interface IReferencesRepository : IRepository<Reference>
    {
        /// <summary>The id of the reference to this project and lineage, -1 when there is none.</summary>
        int FindReferenceId(string projectId, string lineageId);
        Reference FindById(int id);
    }
}
