/*
 * Sketch gallery options; SGO_Default, value zero, is the only member.
 */
namespace Autodesk.Revit.UI
{
    public enum SketchGalleryOptions
    {
        SGO_Default,
    }
}
