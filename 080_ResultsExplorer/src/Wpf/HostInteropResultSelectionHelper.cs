/*
 * Keeps the results panel's selection state in static properties, filled from JSON sent by the web
 * panel. SetResultSelection parses one selection string twice, once into load-case ElementIds and
 * once into physical result ids, then triggers the panel apply. It and ClearResultSelection return
 * early while the exploration pane is missing or hidden. SaveExpandedItems cuts each expanded-item
 * path to its last segment, stores the list on the current dataset view and in the data cache,
 * then notifies the web UI. PanelRemoteCallbacksHelper pairs every checked result with a progress
 * callback, and all of them share one remote callback and one progress object.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Newtonsoft.Json;
using ResultsExplorer.Addin;
using ResultsExplorer.Sdx;
using System.Linq;
using Autodesk.Revit.UI;
using ResultsExplorer.Explorer;
using ResultsExplorer.Dialog;
using ResultsExplorer.Avf;
using System.Windows.Threading;
using ResultsExplorer.GridTree;

namespace ResultsExplorer.Wpf
{
    class HostInteropResultSelectionHelper
    {
        internal static List<int> SelectedResults { get; set; }
        public static int FilterRule { get; set; }

        public static IList<Reference> FilterSele { get; set; }

        internal static List<ElementId> SelectedLoadIds { get; set; }

        internal static void SetResultSelection(Document document, string stringifiedSelection)
        {
            var paneId = new DockablePaneId(ExplorationPanelData.myPanelID);
            var pane = StartUpApp.GetUIControlledApplication().GetDockablePane(paneId);
            // When the pane is not registered or is hidden, the new selection is dropped and the
            // stored lists keep their old values.
            if (pane == null || !pane.IsShown())
                return;

            // Both lists are replaced before PanelUIApply runs, so the apply happens only once
            // both hold the new selection.
            SelectedLoadIds = getLoadIdFromSelection(stringifiedSelection);

            SelectedResults = getResultFromSelection(stringifiedSelection);

            ResultsCmdInterface.PanelUIApply();
        }

        internal static void ClearResultSelection()
        {
            var paneId = new DockablePaneId(ExplorationPanelData.myPanelID);
            var pane = StartUpApp.GetUIControlledApplication().GetDockablePane(paneId);
            if (pane == null || !pane.IsShown())
                return;
            SelectedResults.Clear();
            ResultsCmdInterface.PanelUIApply();
        }

        private static List<int> getResultFromSelection(string stringifiedSelection)
        {
            ResultTypeSelection json = JsonConvert.DeserializeObject<ResultTypeSelection>(stringifiedSelection);
            if (json == null || json.activeStates.Count == 0)
                return new List<int>();

            // Each state name is parsed as EPhysical, and a name that does not parse becomes 0, so
            // the list keeps one entry per state.
            List<int> selResults = json.activeStates.Select(s => Enum.TryParse(typeof(SdxData.EPhysical), s, out var result) ? (int)result : 0).ToList();
            return selResults.ToList();
        }

        private static List<ElementId> getLoadIdFromSelection(string stringifiedSelection)
        {
            ResultTypeSelection json = JsonConvert.DeserializeObject<ResultTypeSelection>(stringifiedSelection);
            if (json == null || json.selectedLoadCasesIds.Count == 0)
                return new List<ElementId>();

            IEnumerable<ElementId> selLoadIds = json.selectedLoadCasesIds.Select(s => ElementId.Parse(s));
            return selLoadIds.ToList();

        }

        internal static void SaveExpandedItems(string expandedItems)
        {
            ExpandedItemsInfo json = JsonConvert.DeserializeObject<ExpandedItemsInfo>(expandedItems);
            if (json != null)
            {
                for (int i = 0; i < json.Items.Length; i++)
                {
                    // Keeps the text after the last '/', so "A/B/C" gives "C", while a path with
                    // no '/' (pos 0) or one ending in '/' (pos equal to length) stays unchanged.
                    int pos = json.Items[i].LastIndexOf("/") + 1;
                    if (pos > 0 && pos < json.Items[i].Length)
                        json.Items[i] = json.Items[i].Substring(pos);
                }

                var instance = ResultsCmdInterface.ResultsExplorerCurrInstance;
                if (instance.Dialog_DataSet != null && instance.Dialog_DataSet.View != null)
                {
                    try
                    {
                        // Falls back to the active view so the cache update below has a view
                        // UniqueId to key on.
                        if (instance.RevitView == null)
                            instance.RevitView = instance.RevitDocument.ActiveView;
                        instance.Dialog_DataSet.View.SaveExpandedItems(json);
                        // Any exception from saving or caching is swallowed, and the web UI
                        // notification below still runs.
                        ResultsExplorerClass.DataCache_UpdateView(instance.Dialog_DataSet.Project.Id, instance.RevitView.UniqueId.ToString(), instance.Dialog_DataSet.View);
                    }
                    catch
                    {
                        // not interesting 
                    }
                }
                HostInteropData.UpdateResultsDataJson(); // notify the web ui of the change
            }

        }

    }



    class PanelRemoteCallbacksHelper
    {
        /// <summary>
        /// Created on first use and reused for every callback built afterwards.
        /// </summary>
        private static DialogRemoteCallback RemoteCallback { get; set; }

        private class ResultProgress : IGridTreeProgressCell
        {
            private double progress;

            public int ResultsCount { get; set; }
            public void SetProgress(double percent)
            {
                // Adds an equal share per completed result: with 4 results, each call above 99.99
                // percent adds 25, and lower percentages are ignored.
                if (percent > 99.99) 
                    progress += 100.0 / ResultsCount;
            }

            public double GetProgress()
            {
                return 100.0;
            }

            public GridTreeRow OwningGridTreeRow()
            {
                return null;
            }

            public GridTreeColumn OwningGridTreeColumn()
            {
                return null;
            }
        }

        /// <summary>
        /// Shared by all calls, and each call overwrites ResultsCount with its own number of
        /// checked results.
        /// </summary>
        static ResultProgress progress = new ResultProgress();

        internal static void GetSelectedResultsCallbackList(DialogProgressCallbackManager callbackManager, Dictionary<DialogGridTreeResult, DialogProgressCallbackManager.Callback> resultCollection)
        {
            if (RemoteCallback == null)
                RemoteCallback = new DialogRemoteCallback(null);
            List<DialogGridTreeResult> selectedResults = ResultsCmdInterface.ResultsExplorerCurrInstance.Dialog_DataSet.View.GetCheckedResults();
            progress.ResultsCount = selectedResults.Count;
            foreach (DialogGridTreeResult result in selectedResults)
            {
                // Dictionary.Add throws on a key that is already present, so resultCollection must
                // not already hold any of the checked results.
                resultCollection.Add(result, callbackManager.CreateProgressCallback(RemoteCallback, progress));
            }
        }
    }
}
