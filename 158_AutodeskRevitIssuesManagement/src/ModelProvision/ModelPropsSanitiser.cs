using Autodesk.Revit.Issues.Management.Forge;
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public class ModelPropsSanitiser : IModelPropsSanitiser
    {
        private readonly IForgeClient _forgeClient;

        public ModelPropsSanitiser(IForgeClient forgeClient)
        {
            _forgeClient = forgeClient;
        }

        /// <summary>
        /// Drops models flagged deleted and those whose parent folder no longer exists. Assumes all
        /// models share one project, taken from the first.
        /// </summary>
        public async Task<IReadOnlyCollection<IssueModelProps>> RemoveDeletedModels(
            IReadOnlyCollection<IssueModelProps> models, CancellationToken cancellationToken)
        {
            Check.IsNotNull(models, nameof(models));

            // avoid Forge calls when everything is deleted
            var undeletedModels = models.Where(rp => rp.IsDeleted == false).ToList();

            // Returning early avoids a folder lookup with an empty list.
            if (!undeletedModels.Any())
            {
                // everything was deleted - return empty list
                return new List<IssueModelProps>();
            }

            // all models being sanitised should be from the same hub/project
            var projectId = undeletedModels.Select(m => m.PermanentId.ProjectId).First();

            // get distinct parentIds
            var parentIds = undeletedModels
                .Select(m => m.ParentId)
                .Distinct()
                .ToList();

            // check against initial list and try and track down folders that have been deleted
            var undeletedFolderUrns = await _forgeClient
                .FilterDeletedFolders(projectId, parentIds, cancellationToken)
                .ConfigureAwait(false);

            // return the undeleted models whose parent folders are undeleted
            return undeletedModels.Where(m => undeletedFolderUrns.Contains(m.ParentId)).ToList();
        }
    }
}
