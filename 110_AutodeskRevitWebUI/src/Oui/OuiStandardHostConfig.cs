using Autodesk.Revit.WebUI.MUI;

namespace Autodesk.Revit.WebUI.Oui;

/// <summary>
/// Configuration options for an OUI Standard Host.
/// </summary>
public sealed class OuiStandardHostConfig
{
    /// <summary>
    /// Represents available multi-UI density modes as a C# Enum
    /// </summary>
    public Density Density { get; set; }

    /// <summary>
    /// List of additional events.
    /// </summary>
    public string[] AdditionalEvents { get; set; } = [];
}
