// Stand-in for the CAD host's data-model API: ExportRange.
namespace Autodesk.Revit.DB
{
    public enum ExportRange
    {
        CurrentView,
        VisibleRegionOfCurrentView,
        SetOfViews
    }
}
