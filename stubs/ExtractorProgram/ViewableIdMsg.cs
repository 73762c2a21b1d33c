// Stand-in for the model extractor program's libraries: ViewableIdMsg, the elements seen in each view, sent to the coordinator.
using System.Collections.Generic;

namespace Autodesk.ExtractorUtility
{
    public class ViewableIdMsg
    {
        public Dictionary<string, List<string>> ViewUniqueIdElemUniqueIdsMap { get; set; }
    }
}
