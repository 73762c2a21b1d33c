// Stand-in for the CAD host's data-model API: ElementType.
namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        public string FamilyName { get; set; } = "";
        // the stand-in renders no previews
        public System.Drawing.Bitmap GetPreviewImage(System.Drawing.Size size) => null;
    }
}
