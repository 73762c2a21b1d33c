// Stand-in for the CAD host's data-model API: RenderNodeAction, whether the exporter goes into a node.
namespace Autodesk.Revit.DB
{
    public enum RenderNodeAction
    {
        Proceed,
        Skip
    }
}
