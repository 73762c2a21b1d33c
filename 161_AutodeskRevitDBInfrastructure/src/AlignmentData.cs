namespace Autodesk.Revit.DB.Infrastructure
{
    /// <summary>
    /// An alignment as it comes in: the geometry engine's JSON, its GUID, name and description,
    /// and the part shown as distances along it.
    /// </summary>
    public class AlignmentData
    {
        public string JSON { get; set; }
        public string GUID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double DisplayedStartDistance { get; set; }
        public double DisplayedEndDistance { get; set; }

        /// <summary>Same geometry and same displayed part; names are not compared.</summary>
        public override bool Equals(object obj)
        {
            return obj is AlignmentData other && other.JSON == JSON
                && MathComparisonUtils.IsAlmostEqual(other.DisplayedStartDistance, DisplayedStartDistance)
                && MathComparisonUtils.IsAlmostEqual(other.DisplayedEndDistance, DisplayedEndDistance);
        }

        public override int GetHashCode() => JSON?.GetHashCode() ?? 0;
    }
}
