// Stand-in for the document-management service's client API: an item found for a workspace path.
namespace Autodesk.DesktopConnector.API
{
    public class WorkspacePathToItemResult
    {
        public string WorkspacePath { get; set; }
        public Result Result { get; set; }
        public Item Item { get; set; }
    }
}
