// Stand-in for the CAD host's data-model API: RasterQualityType.
namespace Autodesk.Revit.DB
{
    public enum RasterQualityType
    {
        Low,
        Medium,
        High,
        Presentation
    }
}
