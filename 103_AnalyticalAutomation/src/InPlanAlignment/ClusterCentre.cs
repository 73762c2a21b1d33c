using Analytical.DSExtension.Extension;

namespace AnalyticalAutomation.InPlanAlignment
{
    /// <summary>A grid-line cluster: its line, and whether it is fixed (high priority).</summary>
    internal class ClusterCentre
    {
        public ClusterCentre(LineSegment location)
        {
            ClusterLocation = location;
        }

        public ClusterCentre(ClusterCentre other)
        {
            ClusterLocation = other.ClusterLocation;
            IsHighPriorityCluster = other.IsHighPriorityCluster;
            ClusterId = other.ClusterId;
            Variance = other.Variance;
        }

        public LineSegment ClusterLocation { get; set; }

        public bool IsHighPriorityCluster { get; set; }

        public int ClusterId { get; set; }

        /// <summary>The weighted mean squared distance of the cluster's points from its line.</summary>
        public double Variance { get; set; }
    }
}
