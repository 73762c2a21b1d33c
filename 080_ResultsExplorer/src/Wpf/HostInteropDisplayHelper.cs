/*
 * Builds the list of analysis display styles in a Revit document, either as objects or as a JSON
 * string. Each style is tagged with the keys of the cached project's visualisation map whose
 * entries contain that style. Styles stay untagged when no project is cached for the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

using ResultsExplorer.Explorer;
using Autodesk.Revit.DB;
using ResultsExplorer.Dialog;
using Newtonsoft.Json;
using Autodesk.Revit.DB.Analysis;

namespace ResultsExplorer.Wpf
{
    internal class HostInteropDisplayHelper
    {
        public static string GetJsonStyles(Document document)
        {
            var result = GetStyles(document);
            return JsonConvert.SerializeObject(result);
        }

        internal static List<DisplayStyle> GetStyles(Document document)
        {
            var collector = new FilteredElementCollector(document);
            var displayStylesCollector = collector.OfClass(typeof(AnalysisDisplayStyle));
            var displayStyles = displayStylesCollector.ToElements();
            var list = displayStyles.Select(style =>
            {
                // Visualizations starts as an empty array so every style is valid even when no
                // project is found below.
                return new DisplayStyle()
                {
                    Name = style.Name,
                    Id = style.Id.Value,
                    Visualizations = new int[0]
                };
            }).ToList();

            // The cache is looked up by the document's file path.
            var project = ResultsExplorerClass.DataCache_GetProject(document.PathName);
            if(project != null)
            {
                var dict = project.VisualisationToDataStyleMap;
                foreach(var item  in list)
                {
                    // A style matches an entry when that entry's collection holds the key built
                    // from the style's name and id, so a style matching no entry gets an empty
                    // array.
                    var vis = dict.Where(ds => ds.Value.Contains(ResultsExplorer.Avf.StyleKey.FromData(item.Name, item.Id))).Select(ds => ds.Key);
                    item.Visualizations = vis.ToArray();
                }
            }
            return list;
        }
    }
}
