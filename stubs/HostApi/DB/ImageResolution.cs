// Stand-in for the CAD host's data-model API: ImageResolution.
namespace Autodesk.Revit.DB
{
    public enum ImageResolution
    {
        DPI_72,
        DPI_150,
        DPI_300,
        DPI_600
    }
}
