/*
 * Three density levels, with High as the default value zero.
 */
namespace Autodesk.Revit.WebUI.MUI;

public enum Density
{
    High = 0,
    Medium = 1,
    Low = 2,
}
