/*
 * Which scrollbars a control shows: none, horizontal, vertical or both.
 */
namespace Autodesk.Revit.UI
{
    public enum ScrollbarVisibility
    {
        None,
        Horizontal,
        Vertical,
        Both,
    }
}
