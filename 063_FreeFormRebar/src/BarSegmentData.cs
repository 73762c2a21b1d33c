using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace FreeFormRebar
{
    /// <summary>
    /// Per-segment data for laying bars along a path. The per-segment lists are indexed in parallel
    /// with TrimmedSegments.
    /// </summary>
    public class BarSegmentData
    {
        // The untrimmed segments of the segment.  These are the segments of the curve between the filleting points
        public IList<Curve> UntrimmedSegments = new List<Curve>();
        // The trimmed segments of the curve
        public IList<Curve> TrimmedSegments = new List<Curve>();
        // The indices in TrimmedSegments of the Replication Interval Segments
        public IList<int> idxOfTrimmedSegment = new List<int>();
        // The first fillet of the segment.
        public Curve StartFillet;
        // The second fillet of the segment.
        public Curve EndFillet;
        // If isn't null, this is the user-specified position to place any portion of the rebar in the StartFillet.
        public XYZ PntOnStartCorner;
        // The default interior direction along the start fillet, if the default interior dir is being used for the rebar
        public bool StartPlacedInFillet;
        /// <summary>
        /// Used when StartPlacedInFillet is set.
        /// </summary>
        public XYZ StartOffsetDir;
        // If isn't null, this is the user-specified position to place any portion of the rebar in the EndFillet.
        public XYZ PntOnEndCorner;
        // The default interior direction along the end fillet, if the default interior dir is in use for this rebar
        public bool EndPlacedInFillet;
        /// <summary>
        /// Used when EndPlacedInFillet is set.
        /// </summary>
        public XYZ EndOffsetDir;
        // Previous interior directions specified by the user for the rebars, so as to preserve them for new rebars in
        // in case user changes the shape.  This data is per (trimmed) segment
        public IList<XYZ> InteriorDirections = new List<XYZ>();
        /// <summary>
        /// Extra user points on this segment. OtherPointsOffsetDir, Offsets and
        /// UseDefaultInteriorDirection are filled next to it and are expected to keep the same
        /// count and order.
        /// </summary>
        public IList<XYZ> OtherPointsOnSegment = new List<XYZ>();
        public IList<XYZ> OtherPointsOffsetDir = new List<XYZ>();
        public IList<double> Offsets = new List<double>();
        public IList<bool> UseDefaultInteriorDirection = new List<bool>();
        // Denotes if this is the first segment, and the path is closed
        public bool IsFirstSegmentOfAClosedContour;
        // Denotes if this is the last segment, and the path is closed
        public bool IsLastSegmentOfAClosedContour;
        // Denotes if there was something interesting with the rebars including the first segment and the previous
        // segment, and the rebars are being spaced in an Automatic way such that no lapping is necessary.  The two
        // points this happens under are:
        // (1) User used Num Bars/Spacing and the segments meet at 90 degrees, in which case we can use FullLength
        // (2) User used Layout Rule Diagonal, and Num Bars/Spacing and the segments aren't exactly planar.
        public bool isFirstReinfedSegAndPrevIsAt90Degrees;
        // Denotes if there was something interesting with the rebars including the last segment and the next
        // segment, and the rebars are being spaced in an Automatic way such that no lapping is necessary.  The two
        // points this happens under are:
        // (1) User used Num Bars/Spacing and the segments meet at 90 degrees, in which case we can use FullLength
        // (2) User used Layout Rule Diagonal, and Num Bars/Spacing and the segments aren't exactly planar.
        public bool isLastReinfedSegAndNextIsAt90Degrees;
    }
}
