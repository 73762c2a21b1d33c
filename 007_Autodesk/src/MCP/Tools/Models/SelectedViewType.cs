namespace Autodesk.MCP.Tools.Models;

/// <summary>
/// Defines how views are selected for property collection
/// </summary>
public enum SelectedViewType
{
    /// <summary>
    /// Only the active (current) view in Revit
    /// </summary>
    CurrentView = 0,

    /// <summary>
    /// All views in the Revit model
    /// </summary>
    AllViews = 1,

    /// <summary>
    /// Specific views selected by their element IDs
    /// </summary>
    SpecificView = 2
}
