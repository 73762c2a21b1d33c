// Stand-in for the vendor's data-management client: GetItemResponse, an item, its folder and its latest version.
namespace Autodesk.Forge.Dm.Client.Entities.Responses
{
    public class GetItemResponse
    {
        public string ResourceId { get; set; }

        public string DisplayName { get; set; }

        /// <summary>The folders from the project's root to the item, joined by '/'.</summary>
        public string PathInProject { get; set; }

        public string ParentFolderId { get; set; }

        public string TipVersionId { get; set; }

        public string TipVersionNumber { get; set; }
    }
}
