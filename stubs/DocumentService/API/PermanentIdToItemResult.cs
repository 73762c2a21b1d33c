// Stand-in for the document-management service's client API: an item found for a permanent id.
namespace Autodesk.DesktopConnector.API
{
    public class PermanentIdToItemResult
    {
        public string PermanentId { get; set; }
        public Result Result { get; set; }
        public Item Item { get; set; }
    }
}
