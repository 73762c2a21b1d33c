/*
 * Names the two themes of the user interface, light and dark.
 */
namespace Autodesk.Revit.UI
{
    public enum UITheme
    {
        Light,
        Dark,
    }
}
