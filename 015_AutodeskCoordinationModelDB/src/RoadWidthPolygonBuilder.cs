using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.FCC.SketchSelection;

namespace Autodesk.CoordinationModelDB;

/// <summary>
/// Per-road outline builder producing a constant-width "ribbon" plan region
/// (polygon) per chain.
///
/// All work is 2-D in the XY plane. Open chains are join-bounded with no end cap;
/// closed chains produce one ring per side.
/// </summary>
internal sealed class RoadWidthPolygonBuilder
{
    /// <summary>
    /// One entry per AddPolyline call, including rejected input, so that entry i of the build
    /// result always belongs to the i-th call.
    /// </summary>
    private sealed class InputPolyline
    {
        public List<XYZ> Centerline;
        public double HalfWidth;
        public bool Closed;
        /// <summary>
        /// Index into m_segments of this chain's first segment. Its segments occupy FirstSegment to
        /// FirstSegment + SegmentCount - 1.
        /// </summary>
        public int FirstSegment;
        public int SegmentCount;
    }

    /// <summary>
    /// One centerline segment with its unit left normal and the four offset corners set by
    /// ComputeJointCrossSections.
    /// </summary>
    private sealed class SegmentBuild
    {
        public XYZ A;
        public XYZ B;
        public XYZ Perp;
        public double Length;
        public double HalfWidth;
        public XYZ JointStartLeft;
        public XYZ JointStartRight;
        public XYZ JointEndLeft;
        public XYZ JointEndRight;
    }

    // Tolerance (feet) for deciding a segment is degenerate and keeping its Perp
    // unchanged rather than producing NaN from normalizing a near-zero vector.
    private const double SegmentDirEps = 1e-12;

    // Tolerance for the miter denominator 1 + dot(perpPrev, perpNext).
    private const double JointDenomEps = 1e-8;

    // Bound miter spikes: if the miter length exceeds this multiple of halfWidth,
    // clamp the miter vector to that length (angle clamp keeps the ribbon bounded).
    private const double MiterLimitRatio = 2.0;

    // An exported loop may repeat its first vertex at the end. If the start and
    // end points nearly coincide, drop the duplicate and treat the chain as closed
    // so no degenerate closure segment is produced where the vertices were joined.
    private const double ImplicitClosureDistSq = 1e-6;

    private readonly List<InputPolyline> m_inputs = [];
    private readonly List<SegmentBuild> m_segments = [];

    /// <summary>
    /// Queues one chain. A null centerline, fewer than two points or a non-positive halfWidth still
    /// adds an empty entry, and that entry yields an empty region.
    /// </summary>
    public void AddPolyline(IReadOnlyList<XYZ> centerline, double halfWidth, bool closed)
    {
        if (centerline == null || centerline.Count < 2 || halfWidth <= 0)
        {
            // Keep per-input index alignment for Build() by recording an empty one.
            m_inputs.Add(new InputPolyline { Centerline = [], HalfWidth = 0, Closed = false });
            return;
        }

        var coordinates = new List<XYZ>(centerline);

        // With only two points, a matching start and end would leave one point. Closure detection
        // therefore needs three or more.
        if (coordinates.Count >= 3)
        {
            var duplicate = coordinates[0].X - coordinates[^1].X;
            var duplicateY = coordinates[0].Y - coordinates[^1].Y;
            // The distance is squared and measured in XY only. A 1e-6 threshold means the ends lie
            // within 0.001 of each other.
            if (duplicate * duplicate + duplicateY * duplicateY < ImplicitClosureDistSq)
            {
                coordinates.RemoveAt(coordinates.Count - 1);
                closed = true;
            }
        }

        m_inputs.Add(new InputPolyline
        {
            Centerline = coordinates,
            HalfWidth = halfWidth,
            Closed = closed,
        });
    }

    public struct RoadPolygonBuildResult
    {
        public List<List<List<XYZ>>> PerRoadRegion;
        public List<bool> HadSelfIntersectionCleanup;
    }

    /// <summary>
    /// Order matters here. Segments must exist before joints can be computed, and joints must be
    /// set before the outlines are read.
    /// </summary>
    public RoadPolygonBuildResult Build()
    {
        BuildSegments();
        ComputeJointCrossSections();

        var result = new RoadPolygonBuildResult
        {
            PerRoadRegion = new List<List<List<XYZ>>>(m_inputs.Count),
            HadSelfIntersectionCleanup = new List<bool>(m_inputs.Count),
        };
        for (var i = 0; i < m_inputs.Count; i++)
        {
            result.PerRoadRegion.Add(new List<List<XYZ>>());
            result.HadSelfIntersectionCleanup.Add(false);
        }

        EmitOutlineRegions(result.PerRoadRegion, result.HadSelfIntersectionCleanup);

        return result;
    }

    // Add straight-line segments (`A` -> `B`) for every pair of consecutive centerline
    // points; each chain remains its own region.
    // Zero-length segments (A == B) set Length = 0 and reuse a neighbouring Perp, preserving index alignment.
    private void BuildSegments()
    {
        for (var inputIndex = 0; inputIndex < m_inputs.Count; inputIndex++)
        {
            var input = m_inputs[inputIndex];
            input.FirstSegment = m_segments.Count;
            var n = input.Centerline.Count;
            // A closed chain of n points has n segments because the last one wraps back to point
            // 0. An open chain has n - 1.
            var segCount = input.Closed ? n : n - 1;

            for (var i = 0; i < segCount; i++)
            {
                var start = input.Centerline[i];
                var end = input.Centerline[(i + 1) % n];
                var delta = end - start;
                var len = delta.GetLength();

                XYZ perp;
                if (len < SegmentDirEps)
                {
                    // Degenerate (zero-length) segment: keep it in the list to preserve
                    // index alignment for the miter joint computation, and reuse the previous
                    // segment's perp (or the direction to the next distinct point), with BasisY
                    // as a safe non-NaN fallback perp.
                    perp = i > 0 ? m_segments[^1].Perp : XYZ.BasisY;
                    for (var j = 2; i == 0 && j <= segCount; j++)
                    {
                        var d = input.Centerline[j % n] - start;
                        var dLen = d.GetLength();
                        if (dLen >= SegmentDirEps)
                        {
                            perp = new XYZ(-d.Y / dLen, d.X / dLen, 0.0);
                            break;
                        }
                    }

                    len = 0;
                }
                else
                {
                    var u = delta / len;
                    // This rotates the unit direction 90 degrees counter-clockwise, so +Perp is
                    // the left side. For example, u = (1,0) gives Perp = (0,1).
                    perp = new XYZ(-u.Y, u.X, 0.0);
                }

                m_segments.Add(new SegmentBuild
                {
                    A = start,
                    B = end,
                    Perp = perp,
                    Length = len,
                    HalfWidth = input.HalfWidth,
                });
            }

            // The count is always n or n - 1 here, because a rejected input has an empty
            // centerline and adds no segments.
            input.SegmentCount = m_segments.Count - input.FirstSegment;
        }
    }

    // The offset profile is half-width by construction. Open chains stay simple
    // with no end caps.
    private void ComputeJointCrossSections()
    {
        for (var chainIndex = 0; chainIndex < m_inputs.Count; chainIndex++)
        {
            var input = m_inputs[chainIndex];
            var n = input.Centerline.Count;
            var segCount = input.SegmentCount;

            if (segCount == 0)
            {
                continue;
            }

            var k = input.FirstSegment;
            var halfWidth = input.HalfWidth;

            // Joint i is centerline point i. Segment i starts at it and segment i-1 (wrapping on
            // closed chains) ends at it.
            for (var i = 0; i < n; i++)
            {
                var hasPrev = input.Closed || i > 0;
                var hasNext = input.Closed || i < n - 1;
                // On an open chain at i = 0 this index wraps to n-1. It is only used when hasPrev
                // is true.
                var prev = (i - 1 + n) % n;
                var next = i % n;

                var segPrev = hasPrev ? m_segments[k + prev] : null;
                var segNext = hasNext ? m_segments[k + next] : null;
                var joint = input.Centerline[i];

                switch (hasPrev)
                {
                    // Open chain ends are flat edges: no end cap, no extension.
                    case false when hasNext:
                    {
                        var offset = segNext!.Perp;
                        segNext.JointStartLeft = joint + offset * halfWidth;
                        segNext.JointStartRight = joint - offset * halfWidth;
                        break;
                    }

                    case true when !hasNext:
                    {
                        var offset = segPrev!.Perp;
                        segPrev.JointEndLeft = joint + offset * halfWidth;
                        segPrev.JointEndRight = joint - offset * halfWidth;
                        break;
                    }

                    default:
                    {
                        // Miter: m = (perpPrev + perpNext) / (1 + dot(perpPrev, perpNext));
                        // clamp the miter length to MiterLimitRatio * halfWidth (angle clamp).
                        var perpPrev = segPrev!.Perp;
                        var perpNext = segNext!.Perp;
                        var sum = perpPrev + perpNext;
                        // Because both perps are unit length, sum . perpPrev equals 1 +
                        // dot(perpPrev, perpNext). It tends to 0 as the turn approaches 180
                        // degrees.
                        var denom = sum.DotProduct(perpPrev);

                        if (System.Math.Abs(denom) < JointDenomEps)
                        {
                            // Anti-parallel neighbors (hairpin): use each segment's
                            // own perpendicular rather than a degenerate miter.
                            segPrev.JointEndLeft = joint + perpPrev * halfWidth;
                            segPrev.JointEndRight = joint - perpPrev * halfWidth;
                            segNext.JointStartLeft = joint + perpNext * halfWidth;
                            segNext.JointStartRight = joint - perpNext * halfWidth;
                        }
                        else
                        {
                            // For a 90-degree turn, dot = 0 and denom = 1, so miter = perpPrev +
                            // perpNext with length sqrt 2 (about 1.414). That is under the limit
                            // of 2, so it is kept.
                            var miter = sum * (1.0 / denom);
                            var miterLength = miter.GetLength();
                            // The miter is still in half-width units at this point. Comparing it
                            // to MiterLimitRatio caps the corner offset at 2 * halfWidth.
                            if (miterLength > MiterLimitRatio)
                            {
                                miter *= MiterLimitRatio / miterLength;
                            }

                            // The previous and next segments share these corners, so the two sides
                            // stay continuous through the joint.
                            var joinLeft = joint + miter * halfWidth;
                            var joinRight = joint - miter * halfWidth;
                            segPrev.JointEndLeft = joinLeft;
                            segPrev.JointEndRight = joinRight;
                            segNext.JointStartLeft = joinLeft;
                            segNext.JointStartRight = joinRight;
                        }

                        break;
                    }
                }
            }
        }
    }

    private void EmitOutlineRegions(List<List<List<XYZ>>> perRoadRegion, List<bool> hadSelfIntersectionCleanup)
    {
        for (var chainIndex = 0; chainIndex < m_inputs.Count; chainIndex++)
        {
            var hadCleanup = false;
            var input = m_inputs[chainIndex];
            var region = perRoadRegion[chainIndex];
            var k = input.FirstSegment;
            var segCount = input.SegmentCount;

            if (segCount == 0)
            {
                continue;
            }

            // Collect the joint vertices along the left and right sides.
            var leftRun = new List<XYZ>(segCount + 1);
            var rightRun = new List<XYZ>(segCount + 1);

            // Only the start corners are collected. For a closed chain they already include every
            // joint once.
            for (var s = 0; s < segCount; s++)
            {
                var seg = m_segments[k + s];
                leftRun.Add(seg.JointStartLeft);
                rightRun.Add(seg.JointStartRight);
            }

            if (input.Closed)
            {
                // Closed curve: one traversal, two rings (left + right). Self-
                // intersection cleanup is local to each ring.
                AddCleanedLoop(region, leftRun, ref hadCleanup);
                AddCleanedLoop(region, rightRun, ref hadCleanup);
            }
            else
            {
                var last = m_segments[k + segCount - 1];
                leftRun.Add(last.JointEndLeft);
                rightRun.Add(last.JointEndRight);

                // Open ribbon as one closed outline: left forward, then the right
                // edge end->start (no end cap).
                var outline = new List<XYZ>(leftRun.Count + rightRun.Count);
                outline.AddRange(leftRun);
                // The right side is walked backwards so the outline is a single ring: forward
                // along the left edge, then back along the right.
                for (var i = rightRun.Count - 1; i >= 0; i--)
                {
                    outline.Add(rightRun[i]);
                }

                AddCleanedLoop(region, outline, ref hadCleanup);
            }

            hadSelfIntersectionCleanup[chainIndex] = hadCleanup;
        }
    }

    private static void AddCleanedLoop(
        List<List<XYZ>> region,
        List<XYZ> loop,
        ref bool hadSelfIntersectionCleanup)
    {
        // Fewer than three points cannot enclose an area, so nothing is added and the cleanup flag
        // is left unchanged.
        if (loop.Count < 3)
        {
            return;
        }

        var simple = RemoveSelfIntersections(loop, out var touched);
        hadSelfIntersectionCleanup = hadSelfIntersectionCleanup || touched;
        if (simple.Count >= 3)
        {
            region.Add(simple);
        }
    }

    // Repeatedly cuts the ring at the first proper self-crossing and keeps the
    // lobe with the larger area, for a bounded number of passes.
    private static List<XYZ> RemoveSelfIntersections(List<XYZ> ring, out bool touchedSelfIntersection)
    {
        touchedSelfIntersection = false;
        var work = new List<XYZ>(ring);
        // This bounds the loop. Each pass removes at least one lobe, and the cap stops
        // pathological input from looping for long.
        var maxPasses = work.Count * 4 + 16;

        for (var pass = 0; pass < maxPasses; pass++)
        {
            var n = work.Count;
            // A ring needs at least four edges before two non-adjacent edges can cross.
            if (n < 4)
            {
                break;
            }

            var cutFound = false;
            for (var i = 0; i < n && !cutFound; i++)
            {
                var p0 = work[i];
                var p1 = work[(i + 1) % n];
                for (var j = i + 2; j < n; j++)
                {
                    // Adjacent edges share a vertex; proper crossing only.
                    if (i == 0 && j == n - 1)
                    {
                        continue;
                    }

                    var q0 = work[j];
                    var q1 = work[(j + 1) % n];
                    if (SegmentIntersect2D(p0, p1, q0, q1, eps: 1e-9, out var hit) == false)
                    {
                        continue;
                    }

                    // loopA is the lobe between the two crossing edges: the hit point plus
                    // vertices i+1 through j. loopB is the remainder with the hit point spliced
                    // in.
                    var loopA = new List<XYZ>(j - i + 1) { hit };
                    for (var idx = i + 1; idx <= j; idx++)
                    {
                        loopA.Add(work[idx]);
                    }

                    var loopB = new List<XYZ>(n - (j - i) + 1);
                    for (var idx = 0; idx <= i; idx++)
                    {
                        loopB.Add(work[idx]);
                    }

                    loopB.Add(hit);
                    for (var idx = j + 1; idx < n; idx++)
                    {
                        loopB.Add(work[idx]);
                    }

                    touchedSelfIntersection = true;

                    // Keep the lobe with larger enclosed area; the other lobe is
                    // the spurious double-back.
                    var areaA = System.Math.Abs(SignedArea2D(loopA));
                    var areaB = System.Math.Abs(SignedArea2D(loopB));
                    // On equal areas loopA is kept.
                    work = areaA >= areaB ? loopA : loopB;
                    cutFound = true;
                    break;
                }
            }

            if (!cutFound)
            {
                break;
            }
        }

        return work;
    }

    private static bool SegmentIntersect2D(
        XYZ a0,
        XYZ a1,
        XYZ b0,
        XYZ b1,
        double eps,
        out XYZ p)
    {
        p = XYZ.Zero;
        if (!PlanarGeometryUtils.SegmentIntersection2D(
                a0.X, a0.Y, a1.X, a1.Y,
                b0.X, b0.Y, b1.X, b1.Y,
                out var x,
                out var y,
                out var t,
                out var u))
        {
            return false;
        }

        // Hits at or near an endpoint are rejected, so edges that only touch at shared or nearby
        // vertices do not count as crossings.
        if (t <= eps || t >= 1.0 - eps || u <= eps || u >= 1.0 - eps)
        {
            return false;
        }

        p = new XYZ(x, y, 0.0);
        return true;
    }

    private static double SignedArea2D(List<XYZ> loop)
    {
        var sum = 0.0;
        var count = loop.Count;
        for (var i = 0; i < count; i++)
        {
            var p0 = loop[i];
            var p1 = loop[(i + 1) % count];
            // This is the shoelace formula. For the unit square (0,0),(1,0),(1,1),(0,1) the sum is
            // 2, giving an area of 1. Counter-clockwise rings come out positive.
            sum += p0.X * p1.Y - p1.X * p0.Y;
        }

        return 0.5 * sum;
    }
}
