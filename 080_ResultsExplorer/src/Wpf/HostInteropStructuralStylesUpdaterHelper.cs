using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB;
using System.Linq;
using System.Collections.Generic;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace ResultsExplorer.Wpf
{
    class HostInteropStructuralStylesUpdaterHelper
    {
        /// <summary>
        /// Duplicates are removed before lookup. Ids that resolve to no element are dropped,
        /// because a null is not an AnalysisDisplayStyle.
        /// </summary>
        private static List<ElementId> FilterAnalysisDisplayStyleElementIds(Document doc, List<List<ElementId>> elementIdLists)
        {
            // Flatten all element id lists into a single list, and remove duplicates.
            var allElementIds = elementIdLists.SelectMany(list => list).Distinct().ToList();

            // Filter the element ids to only include those that are AnalysisDisplayStyleElements.
            var analysisDisplayStyleElementIds = new List<ElementId>();
            foreach (var elementId in allElementIds)
            {
                var element = doc.GetElement(elementId);
                if (element is AnalysisDisplayStyle)
                {
                    analysisDisplayStyleElementIds.Add(elementId);
                }
            }

            // Return the list of filtered element ids.
            return analysisDisplayStyleElementIds;
        }

        internal static void UpdateStyles(Document document, IJavaScriptCallback jsCallback, List<ElementId> addedIds, List<ElementId> deletedIds, List<ElementId> modifiedIds)
        {
            if (addedIds.Count > 0 || deletedIds.Count > 0 || modifiedIds.Count > 0)
            {
                // These arrays are not used. Only the filtered arrays below are sent.
                long[] added = addedIds.Select(id => id.Value).ToArray();
                long[] deleted = deletedIds.Select(id => id.Value).ToArray();
                long[] modified = modifiedIds.Select(id => id.Value).ToArray();

                var filteredAdded = FilterAnalysisDisplayStyleElementIds(document, new List<List<ElementId>> { addedIds });
                // Deleted ids no longer resolve to an element in the document, so they are
                // sent as they are, with duplicates removed.
                var filteredDeleted = deletedIds.Distinct().ToList();
                var filteredModified = FilterAnalysisDisplayStyleElementIds(document, new List<List<ElementId>> { modifiedIds });

                // The callback fires only when at least one id is an analysis display style or was deleted.
                if (filteredAdded.Count > 0 || filteredDeleted.Count > 0 || filteredModified.Count > 0)
                {
                    long[] finalAdded = filteredAdded.Select(id => id.Value).ToArray();
                    long[] finalDeleted = filteredDeleted.Select(id => id.Value).ToArray();
                    long[] finalModified = filteredModified.Select(id => id.Value).ToArray();

                    JavaScriptHelper.InvokeJavaScriptCallback(jsCallback, finalAdded, finalDeleted, finalModified);
                }
            }
        }
    }
}
