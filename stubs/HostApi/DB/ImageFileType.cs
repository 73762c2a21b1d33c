// Stand-in for the CAD host's data-model API: ImageFileType.
namespace Autodesk.Revit.DB
{
    public enum ImageFileType
    {
        BMP,
        JPEGLossless,
        JPEGMedium,
        JPEGSmallest,
        PNG,
        TARGA,
        TIFF
    }
}
