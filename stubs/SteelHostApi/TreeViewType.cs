// Stand-in for the steel host's managed API: the kinds of project-explorer trees.
namespace Autodesk.AdvanceSteel
{
    public enum TreeViewType
    {
        kStructure,
        kStructures,
        kLevel,
        kModelView,
        kGroup,
        kQuery,
        kWorkPlane
    }
}
