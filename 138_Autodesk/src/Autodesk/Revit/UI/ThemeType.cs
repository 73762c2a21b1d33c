/*
 * Three theme-related kinds, numbered zero to two in declaration order.
 */
namespace Autodesk.Revit.UI
{
    public enum ThemeType
    {
        UITheme,
        HasBackgroundChanged,
        System,
    }
}
