// Stand-in for the CAD host's data-model API: ZoomType, how a PDF export sizes views on paper.
namespace Autodesk.Revit.DB
{
    public enum ZoomType
    {
        FitToPage,
        Zoom
    }
}
