using Autodesk.Revit.DB;
using Autodesk.MCP.Tools.Tools.VisualGraphics.Model;

namespace Autodesk.MCP.Tools.Tools.VisualGraphics.Support;

/// <summary>
/// Interface for element type-specific graphics override handlers.
/// </summary>
internal interface IElementGraphicsHandler
{
    /// <summary>
    /// Attempts to apply graphic overrides to an element instance.
    /// </summary>
    /// <param name="doc">The Revit document containing the element.</param>
    /// <param name="view">The view in which to apply the overrides.</param>
    /// <param name="element">The element instance to apply overrides to.</param>
    /// <param name="input">The graphic override settings to apply.</param>
    /// <returns>True if this handler can handle the element type and overrides were applied; otherwise, false.</returns>
    bool TryApplyToElement(Document doc, View view, Element element, ElementsGraphicOverridesData input);

    /// <summary>
    /// Attempts to apply graphic overrides to all instances of a category not currently visible in the view.
    /// </summary>
    /// <param name="doc">The Revit document containing the elements.</param>
    /// <param name="view">The view in which to apply the overrides.</param>
    /// <param name="category">The built-in category to apply overrides to.</param>
    /// <param name="input">The graphic override settings to apply.</param>
    /// <returns>True if this handler can handle the category and overrides were applied; otherwise, false.</returns>
    bool TryApplyToCategory(Document doc, View view, BuiltInCategory category, ElementsGraphicOverridesData input);
}
