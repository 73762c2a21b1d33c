// Stand-in for the CAD host's data-model API: Dimension, a dimension annotation and its segments.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Dimension : Element
    {
        private readonly List<DimensionSegment> m_segments = new List<DimensionSegment>();

        public bool IsValid => IsValidObject;

        public DimensionShape DimensionShape { get; set; } = DimensionShape.Linear;

        /// <summary>
        /// Set by hand here, whereas in Revit it is read-only and measured from the dimension's
        /// references.
        /// </summary>
        public double? Value { get; set; }

        public string ValueString { get; set; } = "";

        public XYZ Origin => (Location as LocationPoint)?.Point ?? XYZ.Zero;

        public XYZ TextPosition { get; set; }

        public bool HasOneSegment() => m_segments.Count == 0;

        public bool IsTextPositionAdjustable() => TextPosition != null;

        public bool AreReferencesAvailable => References.Size > 0;

        public ReferenceArray References { get; } = new ReferenceArray();

        public IEnumerable<DimensionSegment> Segments => m_segments;
    }
}
