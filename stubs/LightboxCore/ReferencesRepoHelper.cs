// Stands in for the association engine library: ReferencesRepoHelper, the project's own reference (to its local elements) and reference look-ups.
using LightboxCore.Model;

namespace LightboxCore
{
    public static class ReferencesRepoHelper
    {
        /// <summary>The local project is referenced with its own id as project and lineage; -1 when not added yet.</summary>
        public static int GetLocalProjectReferenceId(string projectId)
        {
            var repo = Engine.GetReferencesRepository(projectId);
            return repo?.FindReferenceId(projectId, projectId) ?? -1;
        }

        public static Reference FindReference(string projectId, int referenceId)
        {
            return Engine.GetReferencesRepository(projectId)?.FindById(referenceId);
        }

        public static Reference AddReferenceForLocalProject(string projectId)
        {
            var repo = Engine.GetReferencesRepository(projectId);
            if (repo == null)
                return null;
            int id = repo.FindReferenceId(projectId, projectId);
            if (id >= 0)
                return repo.FindById(id);
            return repo.Add(new Reference { ProjectId = projectId, LineageId = projectId });
        }
    }
}
