// Stand-in for the CAD host's data-model API: HorizontalTextAlignment, text alignment.
namespace Autodesk.Revit.DB
{
    public enum HorizontalTextAlignment
    {
        Left,
        Center,
        Right
    }
}
