using System.Collections.Generic;

namespace AnalyticalAutomation.InPlanAlignment
{
    /// <summary>One clustering result: the clusters, their objective, and the data point ids each cluster (by index) got.</summary>
    internal class ClusterDistribution
    {
        public List<ClusterCentre> Clusters = new List<ClusterCentre>();

        public double Objective;

        public Dictionary<int, List<long>> DataPointDistribution = new Dictionary<int, List<long>>();
    }
}
