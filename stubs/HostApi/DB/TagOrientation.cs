// Stand-in for the CAD host's data-model API: TagOrientation.
namespace Autodesk.Revit.DB
{
    public enum TagOrientation
    {
        Horizontal,
        Vertical,
        AnyModelDirection
    }
}
