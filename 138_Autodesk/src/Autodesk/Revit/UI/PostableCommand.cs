// Stand-in for the host UI API: PostableCommand, the host commands an add-in may post (members come with the parts that name them).
namespace Autodesk.Revit.UI
{
    public enum PostableCommand
    {
        Save,
        SynchronizeNow,
        NewFamily,
        NewProject,
        Open,
        TileWindows
    }
}
