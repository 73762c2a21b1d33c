// Stands in for the cloud data-management API client: IItemsApi, requests about the items of a project.
using System.Threading.Tasks;
using Autodesk.Forge.Client;

namespace Autodesk.Forge
{
    public interface IItemsApi
    {
        Configuration Configuration { get; }
        Task<ApiResponse<dynamic>> GetItemVersionsAsyncWithHttpInfo(string projectId, string itemId);
    }
}
