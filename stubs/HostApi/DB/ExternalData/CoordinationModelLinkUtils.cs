// Stand-in for the CAD host's data-model API: CoordinationModelLinkUtils, checks on cloud coordination-model links.
using System.Text.RegularExpressions;

namespace Autodesk.Revit.DB.ExternalData
{
    public static class CoordinationModelLinkUtils
    {
        public static bool IsCoordinationModelInstance(Document document, Element element) =>
            element?.Category?.Id.Value == (long)BuiltInCategory.OST_CoordinationModels && !(element is ElementType);

        /// <summary>Draws the coordination model's type with the transparency in the view.</summary>
        public static void SetTransparencyOverride(Document document, View view, Element typeElement, int transparency) =>
            view.SetElementOverrides(typeElement.Id, view.GetElementOverrides(typeElement.Id).SetSurfaceTransparency(transparency));

        /// <summary>Draws the coordination model's type in the colour in the view.</summary>
        public static void SetColorOverride(Document document, View view, Element typeElement, Color color) =>
            view.SetElementOverrides(typeElement.Id, view.GetElementOverrides(typeElement.Id).SetSurfaceForegroundPatternColor(color));

        /// <summary>Whether the id is a cloud document's item or version urn ("urn:adsk.wip…:dm.lineage:…", "…:fs.file:…").</summary>
        public static bool IsValidAutodeskDocsFileId(string fileId) =>
            fileId != null && Regex.IsMatch(fileId, @"^urn:adsk\.[a-z0-9]+:(dm\.lineage|fs\.file):[A-Za-z0-9_\-]+(\?version=\d+)?$");
    }
}
