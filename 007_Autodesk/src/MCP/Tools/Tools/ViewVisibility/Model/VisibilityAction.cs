namespace Autodesk.MCP.Tools.Tools.ViewVisibility.Model;

/// <summary>
/// Specifies the visibility action to perform on elements in a view.
/// </summary>
public enum VisibilityAction
{
    /// <summary>
    /// Sets the specified elements to be visible in the view.
    /// </summary>
    Show,

    /// <summary>
    /// Sets the specified elements to be hidden in the view.
    /// </summary>
    Hide,

    /// <summary>
    /// Toggles the visibility of the specified elements (shows hidden elements, hides visible elements).
    /// </summary>
    Toggle
}
