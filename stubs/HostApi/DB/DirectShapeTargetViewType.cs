// Stand-in for the CAD host's data-model API: DirectShapeTargetViewType, the views a direct shape's geometry is for.
namespace Autodesk.Revit.DB
{
    public enum DirectShapeTargetViewType
    {
        Default,
        Plan,
        Model,
        DraftingView
    }
}
