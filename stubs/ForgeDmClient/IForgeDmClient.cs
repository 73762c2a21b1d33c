// Stand-in for the vendor's data-management client: IForgeDmClient, the hub, item and command calls.
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Forge.Dm.Client.Entities.Requests;
using Autodesk.Forge.Dm.Client.Entities.Responses;
using Autodesk.Http.JsonApi;

namespace Autodesk.Forge.Dm.Client
{
    public interface IForgeDmClient
    {
        Task<GetHubResponse> GetHubAsync(string hubId, CancellationToken cancellationToken);

        Task<GetItemResponse> GetItemAsync(string hubId, string projectId, string itemId, CancellationToken cancellationToken);

        Task<JsonApiResponse> ExecuteCommand(CommandRequest request, CancellationToken cancellationToken);
    }
}
