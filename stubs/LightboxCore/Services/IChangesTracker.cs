// Stands in for the association engine library: IChangesTracker, finds and acknowledges changes of referenced models.
using System.Threading.Tasks;
using LightboxCore.Model;

namespace LightboxCore.Services
{
    public interface IChangesTracker
    {
        Task<ChangesStatus> GetChangesStatusAsync(string lightboxProjectId, int referenceId, ChangesForAssociatedObjectsFilter filter, int targetVersion);
        Task<Changes> GetChangesBetweenVersionsAsync(string lightboxProjectId, int referenceId, VersionInfo current, VersionInfo previous, string modelViewName);
        bool AcknowledgeObjectChanges(string lightboxProjectId, int referenceId, string externalId);
    }
}
