// Stand-in for the document-management service's client API: a connected drive.
namespace Autodesk.DesktopConnector.API
{
    public class Drive
    {
        public string DriveType { get; set; }
        public Item Root { get; set; }
    }
}
