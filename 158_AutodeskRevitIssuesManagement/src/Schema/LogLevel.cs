namespace Autodesk.Revit.Issues.Management.Schema;

/// <summary>
/// Level of a message the page writes to the browser's console.
/// </summary>
public enum LogLevel
{
    Verbose,
    Info,
    Warning,
    Error
}
