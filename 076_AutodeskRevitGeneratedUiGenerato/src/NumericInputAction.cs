/*
 * Names the two step directions for a numeric input's value.
 */
namespace Autodesk.Revit.GeneratedUi.Generator.Wpf
{
    internal enum NumericInputAction
    {
        Increment,
        Decrement
    }
}
