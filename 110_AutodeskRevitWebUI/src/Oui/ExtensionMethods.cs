using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI.MUI;
using System;

namespace Autodesk.Revit.WebUI.Oui;

/// <summary>
/// Extension methods for common OUI types
/// </summary>
public static class ExtensionMethods
{
    /// <summary>
    /// Converts the Density Enum to its JavaScript string representation
    /// </summary>
    public static string OuiDensityString(this Density density)
    {
        // These strings are shared with JS code, don't change here.
        return density switch
        {
            Density.High => "high",
            Density.Medium => "medium",
            Density.Low => "low",
            _ => "high",
        };
    }

    /// <summary>
    /// Converts the UITheme Enum to its JavaScript string representation
    /// </summary>
    public static string OuiUIThemeString(this UITheme theme)
    {
        // These strings are shared with JS code, don't change here.
        return theme switch
        {
            UITheme.Dark => "dark",
            UITheme.Light => "light",
            _ => "light",
        };
    }
}
