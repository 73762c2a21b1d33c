// Stand-in for the document-management service's client API: a cloud file or folder.
namespace Autodesk.DesktopConnector.API
{
    public class Item
    {
        public ItemId Id { get; set; }
        public string Name { get; set; }
        public System.Guid DriveId { get; set; }
        public string RelativePath { get; set; }
        public string WorkspacePath { get; set; }
        public bool IsFolder { get; set; }
        public bool IsOnServer { get; set; }
        public System.DateTime LastModifiedDate { get; set; }
    }
}
