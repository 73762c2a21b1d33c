// Stand-in for the CAD host's data-model API: ZoomFitType.
namespace Autodesk.Revit.DB
{
    public enum ZoomFitType
    {
        FitToPage,
        Zoom
    }
}
