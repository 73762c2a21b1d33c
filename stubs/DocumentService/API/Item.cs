// Stand-in for the document-management service's client API: a cloud file or folder.
namespace Autodesk.DesktopConnector.API
{
    public class Item
    {
        public ItemId Id { get; set; }
        public string Name { get; set; }
        public string DriveId { get; set; }
        public string RelativePath { get; set; }
        public string WorkspacePath { get; set; }
        public bool IsFolder { get; set; }
    }
}
