// Stand-in for the CAD host's data-model API: ImageInstance, a placed raster image; its type is the ImageType.
namespace Autodesk.Revit.DB
{
    public class ImageInstance : Element
    {
    }
}
