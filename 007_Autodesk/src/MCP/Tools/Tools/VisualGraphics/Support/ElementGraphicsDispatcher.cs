using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.MCP.Tools.Tools.VisualGraphics.Model;

namespace Autodesk.MCP.Tools.Tools.VisualGraphics.Support
{
    /// <summary>
    /// Gives handlers the chance to apply graphics override to element/category before
    /// View.SetElementOverrides and View.SetCategoryOverrides are used.
    /// </summary>
    internal static class ElementGraphicsDispatcher
    {
        /// <summary>
        /// Handlers to try, in order. If one reports it doesn't handle the element/category,
        /// the next one is given the chance to "check itself".
        /// </summary>
        private static readonly IReadOnlyList<IElementGraphicsHandler> s_handlers =
        [
            new CoordinationModelGraphicsHandler()
        ];

        /// <summary>
        /// The first handler that returns true wins and later handlers are not asked; a handler
        /// exception propagates to the caller unchanged.
        /// </summary>
        public static bool TryApplyToElement(Document doc, View view, Element element,
            ElementsGraphicOverridesData input)
        {
            foreach (IElementGraphicsHandler handler in s_handlers)
            {
                if (handler.TryApplyToElement(doc, view, element, input))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false when no handler claims the category, and the caller then uses
        /// View.SetCategoryOverrides.
        /// </summary>
        public static bool TryApplyToCategory(Document doc, View view, BuiltInCategory category,
            ElementsGraphicOverridesData input)
        {
            foreach (IElementGraphicsHandler handler in s_handlers)
            {
                if (handler.TryApplyToCategory(doc, view, category, input))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
