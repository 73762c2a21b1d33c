// Stand-in for the vendor's data-management client: GetHubResponse, a hub and its attributes.
namespace Autodesk.Forge.Dm.Client.Entities.Responses
{
    public class GetHubResponse
    {
        public string ResourceId { get; set; }

        public HubAttributes Attributes { get; set; }
    }
}
