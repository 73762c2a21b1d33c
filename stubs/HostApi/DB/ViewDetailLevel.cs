// Stand-in for the CAD host's data-model API: ViewDetailLevel, how much detail a view shows.
namespace Autodesk.Revit.DB
{
    public enum ViewDetailLevel
    {
        Undefined,
        Coarse,
        Medium,
        Fine
    }
}
