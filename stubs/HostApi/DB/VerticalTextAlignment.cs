// Stand-in for the CAD host's data-model API: VerticalTextAlignment, the vertical alignment of text.
namespace Autodesk.Revit.DB
{
    public enum VerticalTextAlignment
    {
        Top,
        Middle,
        Bottom
    }
}
