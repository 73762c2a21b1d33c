using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalData;
using Autodesk.MCP.Tools.Tools.VisualGraphics.Model;

namespace Autodesk.MCP.Tools.Tools.VisualGraphics.Support
{
    /// <summary>
    /// Applies graphic overrides to Coordination Models (Autodesk.Revit.DB.ExternalData.CoordinationModelLinkInstance)
    /// via Autodesk.Revit.DB.ExternalData.CoordinationModelLinkUtils: per-link transparency via
    /// CoordinationModelLinkUtils.SetTransparencyOverride and color via CoordinationModelLinkUtils.SetColorOverride.
    /// </summary>
    internal sealed class CoordinationModelGraphicsHandler : IElementGraphicsHandler
    {
        public bool TryApplyToElement(Document doc, View view, Element element, ElementsGraphicOverridesData input)
        {
            // Returning false passes the element on to the next handler, or to the standard
            // element override path.
            if (!CoordinationModelLinkUtils.IsCoordinationModelInstance(doc, element))
            {
                return false;
            }

            // Resolve the instance to its parent Coordination Model Type and write
            // the overrides there.
            Element typeElement = doc.GetElement(element.GetTypeId())
                ?? throw new Exception($"Coordination Model instance with Id {element.Id.Value} has no type element; cannot apply overrides.");
            // Overrides are written on the type, so every instance sharing that type changes in
            // the view, not only the given one.
            ApplyToType(doc, view, typeElement, input);
            return true;
        }

        public bool TryApplyToCategory(Document doc, View view, BuiltInCategory category, ElementsGraphicOverridesData input)
        {
            // the built-in category of coordination model links
            const BuiltInCategory coordinationModelCategory = BuiltInCategory.OST_CoordinationModels;

            // Every other category returns false and goes through the normal category override
            // path.
            if (category != coordinationModelCategory)
            {
                return false;
            }

            // In Revit models, there can exist more than one Coordination Model instance
            // (model version clashing etc.) However, when user wants to override information of Cordination Model
            // links in views, they very rarely mean overriging graphics of all such links - so we want just IDs
            // that user explicitly provides.
            throw new Exception("Coordination Model graphics cannot be overridden at the category level. " +
                "Query Coordination Model instance Ids via query_model and pass them to ElementIds instead.");
        }

        static void ApplyToType(Document doc, View view, Element cmTypeElement, ElementsGraphicOverridesData input)
        {
            // Only transparency and surface foreground colour are read here; every other supplied
            // property is ignored for these links.
            bool anyApplied = false;

            if (input.SurfaceTransparency.HasValue)
            {
                CoordinationModelLinkUtils.SetTransparencyOverride(doc, view, cmTypeElement,
                    input.SurfaceTransparency.Value);
                anyApplied = true;
            }

            Autodesk.Revit.DB.Color color = input.SurfaceForegroundPatternColor;
            if (color is not null)
            {
                CoordinationModelLinkUtils.SetColorOverride(doc, view, cmTypeElement, color);
                anyApplied = true;
            }

            // Throws when neither supported property was supplied, so the element is counted as
            // failed instead of being silently reported as overridden.
            if (!anyApplied)
            {
                throw new Exception($"No supported Coordination Model overrides were provided for type Id {cmTypeElement.Id.Value}. " +
                    $"Coordination Models only accept SurfaceTransparency and a color override (V/G > Coordination Models).");
            }
        }
    }
}
