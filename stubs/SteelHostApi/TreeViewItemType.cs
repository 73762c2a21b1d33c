// Stand-in for the steel host's managed API: the kinds of object a project-explorer node shows.
namespace Autodesk.AdvanceSteel
{
    /// <summary>The kind of object a tree node shows.</summary>
    public enum TreeViewItemType
    {
        kStructure,
        kLevel,
        kModelView,
        kGroups,
        kQuery,
        kWorkPlane,
        kFolder
    }
}
