// Stand-in for the vendor's data-management client: GetItemResponse, an item's id and name.
namespace Autodesk.Forge.Dm.Client.Entities.Responses
{
    public class GetItemResponse
    {
        public string ResourceId { get; set; }

        public string DisplayName { get; set; }
    }
}
