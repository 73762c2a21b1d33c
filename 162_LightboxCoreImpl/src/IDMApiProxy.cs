/*
 * The data-management calls made by DMApiProxy, one per resource, each returning a task of the
 * deserialized answer; it lets callers work with a different implementation.
 */
using System.Threading.Tasks;
using LightboxCore.DM;
using Version = LightboxCore.DM.Version;

namespace LightboxCoreImpl
{
    public interface IDMApiProxy
    {
        Task<Account> GetAccountAsync(string accountId);
        Task<Projects> GetProjectsAsync(string hubId);
        Task<Project> GetProjectAsync(string hubId, string projectId);
        Task<Item> GetItemAsync(string projectId, string itemId, bool includePathInProject);
        Task<Version> GetVersionAsync(string projectId, string versionId);
        Task<Versions> GetItemVersionsAsync(string projectId, string itemId);
    }
}
