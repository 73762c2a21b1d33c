// Stand-in for the document-management service's client API: the permanent id of an item.
namespace Autodesk.DesktopConnector.API
{
    public class ItemIdToPermanentIdResult
    {
        public ItemId ItemId { get; set; }
        public string PermanentId { get; set; }
        public Result Result { get; set; }
    }
}
