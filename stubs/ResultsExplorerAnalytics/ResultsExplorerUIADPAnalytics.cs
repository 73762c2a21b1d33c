// Stands in for the results explorer's analytics helper: keeps the collected events in memory, sends nothing.
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.ResultsExplorer.Analytics
{
    public class ResultsExplorerUIADPAnalytics
    {
        public static ResultsExplorerUIADPAnalytics Instance { get; } = new ResultsExplorerUIADPAnalytics();

        public ControlledApplication Application { get; private set; }

        public List<KeyValuePair<string, Dictionary<string, string>>> Collected { get; } = new List<KeyValuePair<string, Dictionary<string, string>>>();

        public void SetApplication(ControlledApplication application) { Application = application; }

        public void CollectADPData(string eventName, Dictionary<string, string> parameters, bool immediate)
        {
            Collected.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, new Dictionary<string, string>(parameters)));
        }
    }
}
