/*
 * Contract for reading the access token and fetching an item's versions.
 */
using Autodesk.Forge.Model;
using System.Threading.Tasks;

namespace LightboxCoreImpl
{
    public interface IItemsApiProxy
    {
        string GetAccessToken();
        Task<Versions> GetItemVersionsAsync(string projectId, string itemId);
    }
}
