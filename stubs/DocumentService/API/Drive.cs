// Stand-in for the document-management service's client API: a connected drive.
namespace Autodesk.DesktopConnector.API
{
    public class Drive
    {
        public System.Guid Id { get; set; }
        public string Name { get; set; }
        public string DriveType { get; set; }
        public string WorkspaceLocation { get; set; }
        public Item Root { get; set; }
    }
}
