using System.Collections.Generic;

namespace AnalyticalAutomation.InPlanAlignment
{
    /// <summary>The direction clusters, by reference angle.</summary>
    internal class BaseDirectionClusters
    {
        public Dictionary<double, List<DirClusterCentre>> mpClusters = new Dictionary<double, List<DirClusterCentre>>();
    }
}
