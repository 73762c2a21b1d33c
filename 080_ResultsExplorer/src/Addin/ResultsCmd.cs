/*
 * Command entry points that start the results explorer inside Revit. ResultsCmd hands each run to
 * the shared ResultsCmdInterface singleton and picks the dockable panel or the dialog from
 * DebugModeHelper. ResultsManagerCmd runs the results manager and registers a callback that the
 * manager calls later to open or focus the explorer. The selected results item guid reaches that
 * callback through a field filled by the manager's SelectedResults event. ExplorationPanelData
 * holds the fixed panel guid and the DockablePaneId built from it, which is also registered with
 * HostInterop.
 */
using Autodesk.Revit.UI;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Explorer;
using ResultsExplorer.Wpf;
using System;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

namespace ResultsExplorer.Addin
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class ResultsCmd : IExternalCommand
    {
        /// <summary>
        /// The panel-or-dialog check is made again on every run, so each run follows the current
        /// value of the mode flag.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            ResultsCmdInterface resultCmdInterface = ResultsCmdInterface.GetInstance();
            if(DebugModeHelper.IsNewResultsExplorer())
            {
                return resultCmdInterface.RE_PanelExecute(commandData, ref message);
            }
            else
            {
                return resultCmdInterface.RE_DialogExecute(commandData, ref message);
            }
        }
    }

    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class ResultsManagerCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return InterExecute(commandData, ref message, elements);
        }
        
        public Result InterExecute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            ResultsManager.Command resultsManagerCmd = new ResultsManager.Command();
            // Cleared before the manager runs so a guid from an earlier run does not carry over;
            // the SelectedResults handler may set it again while the manager runs.
            selectedResultsItemGuid = ResultsCmdInterface.NotSelectedResultsItemGuid;
            // Removing before adding keeps one subscription of this instance on the static event
            // however often the command runs; removing a handler that was never added does
            // nothing.
            ResultsManager.Command.SelectedResults -= Command_SelectedResults;
            ResultsManager.Command.SelectedResults += Command_SelectedResults;
            // Guid.Empty is passed when no explorer exists; otherwise the existing explorer's guid
            // is handed to the manager.
            System.Guid resmangerGuid = System.Guid.Empty;
            if (ResultsExplorerClass.IsCreated())
            {
                resmangerGuid = ResultsExplorerClass.Create().GuidToResultsManger();
            }

            var rtn = resultsManagerCmd.Execute(commandData, resmangerGuid);

            ResultsManagerExecute();

            return rtn;
        }

        public void ResultsManagerExecute()
        {
            // The callback runs only when the manager invokes it. It creates and runs the explorer
            // only if none exists, passing the guid held in the field at that moment, and then
            // focuses the explorer dialog whenever one exists, including one it has just created.
            ResultsManager.Command.ResultsExplorer = () =>
            {
                if (!ResultsExplorerClass.IsCreated())
                {
                    StartUpApp.ForceCultureInfo();
                    try
                    {
                        string message = "";
                        ResultsExplorerClass.Create().Run(ResultsManager.Executor.Instance.Document, ResultsManager.Executor.Instance.Document.ActiveView, selectedResultsItemGuid, ref message);
                        ResultsExplorerClass.Instance.ResultsManager_AddSelectedResultsHandler();
                    }
                    catch (Exception ex)
                    {
                    }
                }
                if (ResultsExplorerClass.IsCreated())
                {
                    ResultsExplorer.Explorer.ResultsExplorerClass.Instance.Dialog_Focus();
                }
            };
            // After this reset the callback sees Guid.Empty unless a SelectedResults event arrives
            // after this point.
            selectedResultsItemGuid = ResultsCmdInterface.NotSelectedResultsItemGuid;
        }

        private System.Guid selectedResultsItemGuid = ResultsCmdInterface.NotSelectedResultsItemGuid;

        private void Command_SelectedResults(object sender, ResultsManager.SelectedResultsEventArgs e)
        {
            selectedResultsItemGuid = e.SelectedResultsGuid;
        }
    }

    public class ExplorationPanelData
    {
        private static DockablePaneId CreateDockablePaneId()
        {
            var id = new DockablePaneId(myPanelID);
            HostInterop.setDockablePaneId(id);
            return id;
        }
        public static System.Guid myPanelID = new System.Guid("{89e8140d-3ab2-49df-b4e9-218bed483cb4}");
        /// <summary>
        /// Static initializers run in textual order, so myPanelID must stay above dockID or the
        /// pane id would be built from Guid.Empty.
        /// </summary>
        public static DockablePaneId dockID = CreateDockablePaneId();
    }
}
