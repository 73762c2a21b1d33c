// Stand-in for the document-management service's client API: the id of a cloud item.
namespace Autodesk.DesktopConnector.API
{
    public class ItemId
    {
        public ItemId(string id) { Id = id; }
        public string Id { get; }
        public override string ToString() { return Id; }
    }
}
