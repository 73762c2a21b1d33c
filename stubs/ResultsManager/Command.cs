// Stands in for the results manager's ribbon command: opens the manager on the active document (no window here).
using System;
using Autodesk.Revit.UI;

namespace ResultsManager
{
    public class Command
    {
        public static event EventHandler<SelectedResultsEventArgs> SelectedResults;

        /// <summary>Called by the manager to bring up the results explorer.</summary>
        public static Action ResultsExplorer { get; set; }

        public Result Execute(ExternalCommandData commandData, Guid selectedResults)
        {
            Executor.Create(commandData.Application.ActiveUIDocument?.Document);
            Executor.Instance.Run(selectedResults);
            return Result.Succeeded;
        }

        /// <summary>What the manager's list raises when the user picks a package.</summary>
        public static void SelectResults(Guid guid)
        {
            SelectedResults?.Invoke(null, new SelectedResultsEventArgs(guid));
        }
    }
}
