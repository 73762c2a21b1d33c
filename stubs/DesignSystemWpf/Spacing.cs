// Stands in for the design-system library's Spacing: the spacing steps between a panel's children.
namespace Autodesk.Weave.Wpf.ElementProperties
{
    public enum Spacing
    {
        Unspecified,
        Tiny,
        Small,
        Medium,
        Normal,
        Large,
        Wide,
        Button,
        Window
    }
}
