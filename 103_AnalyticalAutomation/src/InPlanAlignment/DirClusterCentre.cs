namespace AnalyticalAutomation.InPlanAlignment
{
    /// <summary>A cluster of directions: its angle in degrees.</summary>
    internal class DirClusterCentre
    {
        public double Angle { get; set; }

        public int ClusterId { get; set; }
    }
}
