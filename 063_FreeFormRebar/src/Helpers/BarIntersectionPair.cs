namespace FreeFormRebar
{
    /// <summary>
    /// The intersections a bar is trimmed or extended to at its start and end (either may be
    /// missing), each with its distance along the bar from that end.
    /// </summary>
    public class BarIntersectionPair
    {
        public BarIntersectionPair(BarIntersection startIntersection, double startDistance, BarIntersection endIntersection, double endDistance)
        {
            StartIntersection = startIntersection;
            StartDistance = startDistance;
            EndIntersection = endIntersection;
            EndDistance = endDistance;
        }

        public BarIntersection StartIntersection { get; }

        public double StartDistance { get; }

        public BarIntersection EndIntersection { get; }

        public double EndDistance { get; }
    }
}
