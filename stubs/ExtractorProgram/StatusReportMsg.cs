// Stand-in for the model extractor program's libraries: StatusReportMsg, a status message to the coordinator.
using System.Collections.Generic;

namespace Autodesk.ExtractorUtility
{
    public class StatusReportMsg
    {
        public string Message { get; set; }
        public Dictionary<string, string> FileProps { get; set; }
    }
}
