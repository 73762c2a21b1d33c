/*
 * Reads the model's analysis display styles into DisplayStyle records for the web UI and records
 * which style the user assigned to the checked results. GetStyles collects every
 * AnalysisDisplayStyle, encodes which settings it has as bit flags, and links it to the cached
 * project's visualisations that map to it. An assignment arrives as JSON and is parsed into a
 * StyleKey and a list of physical result ids. It is then stored in AssignedDisplayStyle and
 * applied through the panel, and ClearAssignedDisplayStyle resets it to null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ResultsExplorer.Addin;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Explorer;
using ResultsExplorer.Sdx;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ResultsExplorer.Wpf
{
    public class DisplayStyleAssignmentData
    {
        public StyleKey DisplayStyle { get; set; }
        public List<int> ResultSelection { get; set; }
    }
    class HostInteropStyleHelper
    {
        /// <summary>
        /// Null until an assignment is parsed, and null again after ClearAssignedDisplayStyle.
        /// </summary>
        internal static DisplayStyleAssignmentData AssignedDisplayStyle { get; set; }

        public static string GetJsonStyles(Document document)
        {
            List<DisplayStyle> styles = GetStyles(document);
            return JsonConvert.SerializeObject(styles);
        }

        internal static List<DisplayStyle> GetStyles(Document document)
        {
            List<DisplayStyle> styles = new List<DisplayStyle>();

            FilteredElementCollector collector = new FilteredElementCollector(document);

            ICollection<Element> displayStyles = collector.OfClass(typeof(AnalysisDisplayStyle)).ToElements();

            // The project is looked up by the document's path, and without a cached project no
            // styles are returned, even when the model has some.
            DialogDataProject project = ResultsExplorerClass.DataCache_GetProject(document.PathName);
            if (project == null)
                return styles;
            var visualisationsToStyleMap = project.VisualisationToDataStyleMap;

            foreach (Element ds in displayStyles)
            {
                DisplayStyle style = new DisplayStyle();

                // The collector is limited to AnalysisDisplayStyle, so this cast does not yield
                // null.
                AnalysisDisplayStyle revitStyle = ds as AnalysisDisplayStyle;

                AnalysisDisplayLegendSettings legendSettings = revitStyle.GetLegendSettings();
                style.Name = revitStyle.Name;
                style.Id = revitStyle.Id.Value;
                // Sets one bit for each kind of settings present, so a style with diagram and
                // colored surface settings gets 1 | 4 = 5.
                style.displayStyleType = (DisplayStyle.DisplayStyleType)
                    ((revitStyle.HasDiagramSettings() ? 1 : 0) |
                        (revitStyle.HasVectorSettings() ? 2 : 0) |
                        (revitStyle.HasColoredSurfaceSettings() ? 4 : 0) |
                    (revitStyle.HasMarkersAndTextSettings() ? 8 : 0) |
                    (revitStyle.HasDeformedShapeSettings() ? 16 : 0));

				// A visualisation is listed when its mapped style set contains a key built from
				// this style.
				style.Visualizations = visualisationsToStyleMap
                    .Where(x =>
                    {
                        return x.Value.Contains(StyleKey.FromStyle(revitStyle));
                    })
                    .Select(x => x.Key)      // keep only the key
                    .ToArray();
                // Falls back to 1.0 when the style has no legend settings.
                style.Rounding = legendSettings?.Rounding ?? 1.0;
                style.Properties = HostInteropStyleOverrideHelper.GetDisplayStyleProperties(revitStyle);

                styles.Add(style);
            }
            return styles;
        }

		public static string GetJsonResultSelectionToDisplayStyleMap()
		{
			Dictionary<SdxData.EPhysical, DisplayStyle.DisplayStyleType> styles = HostInteropStylePhysicalToStyleTypeTranslator.GetMap();
			return JsonConvert.SerializeObject(styles);
		}


        internal static void AssignDisplayStyleToCheckedResults(string assignmentData)
        {
            var data = parseAssignmentData(assignmentData);
            AssignedDisplayStyle = data;

            ResultsCmdInterface.PanelUIApply();
        }

        private static DisplayStyleAssignmentData parseAssignmentData(string assignmentData)
        {
            var root = JObject.Parse(assignmentData);

            var displayStyle = root["displayStyle"];
            var styleName = (string)displayStyle["StyleName"];
            var id = (long)displayStyle["Id"];
            var styleData = StyleKey.FromData(styleName, id);
            // A missing selectedItems gives an empty list, and an item that is not an EPhysical
            // name becomes 0.
            var selItems = root["selectedItems"]?.ToObject<List<string>>();
            var selResults = (selItems ?? new List<string>())
                .Select(s => Enum.TryParse(typeof(SdxData.EPhysical), s, out var result) ? (int)result : 0)
                .ToList();
            return new DisplayStyleAssignmentData
            {
                DisplayStyle = styleData,
                ResultSelection = selResults
            };
        }

        internal static void ClearAssignedDisplayStyle()
        {
            AssignedDisplayStyle = null;
        }


    }
}
