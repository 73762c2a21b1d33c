// Stand-in for the CAD host's data-model API: ImageType, a raster image loaded into the document (its pixels and size).
namespace Autodesk.Revit.DB
{
    public class ImageType : ElementType
    {
        public double Width { get; set; }

        public double Height { get; set; }

        /// <summary>The image's bitmap (a desktop drawing-library Bitmap); this library does not name that library's types.</summary>
        public object Image { get; set; }

        /// <summary>The bitmap; null when no image is loaded.</summary>
        public dynamic GetImage() => Image;
    }
}
