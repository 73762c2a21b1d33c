using Autodesk.Revit.FCC.FormaConnected;

namespace Autodesk.Revit.FCC.SketchSelection;

/// <summary>
/// Planar geometry helpers for sketch-based selection (ray casting in XY, segment intersection, triangle tests).
/// </summary>
public static class PlanarGeometryUtils
{
    /// <summary>
    /// Builds boundary edges as flattened segments <c>[x0, y0, x1, y1]</c> from grouped CurveLoop point lists.
    /// </summary>
    /// <param name="curveLoopPoints">
    /// Each element is a <see cref="System.Collections.Generic.IList{T}"/> of <see cref="Autodesk.Revit.DB.XYZ"/>;
    /// each list is closed with the last vertex connecting to the first.
    /// </param>
    /// <returns>Flattened edge list: one segment per loop edge.</returns>
    public static List<double[]> BuildBoundaryEdges(IList<IList<Autodesk.Revit.DB.XYZ>> curveLoopPoints)
    {
        var edges = new List<double[]>();
        for (int g = 0; g < curveLoopPoints.Count; g++)
        {
            var loopPoints = curveLoopPoints[g];
            // An empty loop adds no edges; a one-point loop adds a single zero-length edge from
            // the point to itself.
            int count = loopPoints.Count;
            for (int i = 0; i < count; i++)
            {
                var p1 = loopPoints[i];
                // Wrapping with modulo closes each loop, e.g. count 4 gives edges 0-1, 1-2, 2-3,
                // 3-0. Loops must not repeat the first point at the end, or a zero-length edge is
                // produced.
                var p2 = loopPoints[(i + 1) % count];
                edges.Add(new double[] { p1.X, p1.Y, p2.X, p2.Y });
            }
        }

        return edges;
    }

    /// <summary>
    /// Ray-casting point-in-polygon test in 2D using edges <c>[x0, y0, x1, y1]</c>.
    /// </summary>
    /// <param name="px">Query point X.</param>
    /// <param name="py">Query point Y.</param>
    /// <param name="boundaryEdges">Boundary edges of the region.</param>
    /// <returns>True if the point is inside the region.</returns>
    public static bool IsPointInsideRegion(double px, double py, List<double[]> boundaryEdges)
    {
        int intersectionCount = 0;
        for (int e = 0; e < boundaryEdges.Count; e++)
        {
            double x0 = boundaryEdges[e][0], y0 = boundaryEdges[e][1];
            double x1 = boundaryEdges[e][2], y1 = boundaryEdges[e][3];
            // Half-open rule: an edge counts only when one endpoint is at or below py and the
            // other strictly above. This skips horizontal edges, which keeps the division below
            // nonzero, and counts a vertex shared by two edges once.
            if ((y0 <= py && y1 > py) || (y1 <= py && y0 > py))
            {
                // X where the edge crosses the horizontal line y = py; e.g. edge (0,0)-(2,4) at py
                // = 1 gives x = 0.5.
                double intersectionX = x0 + (py - y0) / (y1 - y0) * (x1 - x0);
                // The ray runs toward +X; only crossings to the right of the point are counted.
                if (px < intersectionX)
                    intersectionCount++;
            }
        }

        // Odd crossing count means inside. Edges from several loops combine, so a hole loop flips
        // points inside it back to outside.
        return intersectionCount % 2 == 1;
    }

    /// <summary>
    /// Segment–segment intersection in XY (parametric form). Returns true when the intersection point lies on both segments.
    /// </summary>
    /// <param name="ax0">Segment A start X.</param>
    /// <param name="ay0">Segment A start Y.</param>
    /// <param name="ax1">Segment A end X.</param>
    /// <param name="ay1">Segment A end Y.</param>
    /// <param name="bx0">Segment B start X.</param>
    /// <param name="by0">Segment B start Y.</param>
    /// <param name="bx1">Segment B end X.</param>
    /// <param name="by1">Segment B end Y.</param>
    /// <param name="ix">Intersection X when true.</param>
    /// <param name="iy">Intersection Y when true.</param>
    /// <returns>True if the segments intersect.</returns>
    public static bool SegmentIntersection2D(
        double ax0,
        double ay0,
        double ax1,
        double ay1,
        double bx0,
        double by0,
        double bx1,
        double by1,
        out double ix,
        out double iy)
    {
        return SegmentIntersection2D(
            ax0,
            ay0,
            ax1,
            ay1,
            bx0,
            by0,
            bx1,
            by1,
            out ix,
            out iy,
            out _,
            out _);
    }

    /// <summary>
    /// Segment–segment intersection in XY (parametric form) plus segment parameters.
    /// </summary>
    /// <param name="ax0">Segment A start X.</param>
    /// <param name="ay0">Segment A start Y.</param>
    /// <param name="ax1">Segment A end X.</param>
    /// <param name="ay1">Segment A end Y.</param>
    /// <param name="bx0">Segment B start X.</param>
    /// <param name="by0">Segment B start Y.</param>
    /// <param name="bx1">Segment B end X.</param>
    /// <param name="by1">Segment B end Y.</param>
    /// <param name="ix">Intersection X when true.</param>
    /// <param name="iy">Intersection Y when true.</param>
    /// <param name="t">Parameter along segment A in [0, 1] when true.</param>
    /// <param name="u">Parameter along segment B in [0, 1] when true.</param>
    public static bool SegmentIntersection2D(
        double ax0,
        double ay0,
        double ax1,
        double ay1,
        double bx0,
        double by0,
        double bx1,
        double by1,
        out double ix,
        out double iy,
        out double t,
        out double u)
    {
        ix = iy = 0d;
        t = 0d;
        u = 0d;

        double dx1 = ax1 - ax0;
        double dy1 = ay1 - ay0;
        double dx2 = bx1 - bx0;
        double dy2 = by1 - by0;
        // 2D cross product of the two directions; zero means parallel, collinear or zero-length
        // segments, which are all reported as no intersection.
        double den = dx1 * dy2 - dy1 * dx2;
        if (den == 0d)
            return false;

        double sx = bx0 - ax0;
        double sy = by0 - ay0;
        // t = cross(s, dB) / den and u = cross(s, dA) / den solve A0 + t·dA = B0 + u·dB.
        t = (sx * dy2 - sy * dx2) / den;
        u = (sx * dy1 - sy * dx1) / den;
        // Inclusive bounds, so touching at an endpoint counts as an intersection.
        if (t >= 0.0 && t <= 1.0 && u >= 0.0 && u <= 1.0)
        {
            ix = ax0 + t * dx1;
            iy = ay0 + t * dy1;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Barycentric test: whether <paramref name="point"/> (XY) lies inside triangle <paramref name="v0"/>,
    /// <paramref name="v1"/>, <paramref name="v2"/> with a scale-relative determinant guard against degenerate triangles.
    /// </summary>
    /// <param name="point">Point in XY; Z ignored.</param>
    /// <param name="v0">First vertex.</param>
    /// <param name="v1">Second vertex.</param>
    /// <param name="v2">Third vertex.</param>
    /// <returns>True if inside or on the border.</returns>
    public static bool IsPointInsideTriangle2D(Autodesk.Revit.DB.XYZ point, Autodesk.Revit.DB.XYZ v0, Autodesk.Revit.DB.XYZ v1, Autodesk.Revit.DB.XYZ v2)
    {
        double d31x = point.X - v2.X, d31y = point.Y - v2.Y;
        double d21y = v1.Y - v2.Y, d21x = v2.X - v1.X;
        // Twice the signed triangle area; the sign depends on vertex winding.
        double detT = d21y * (v0.X - v2.X) + d21x * (v0.Y - v2.Y);
        // Edge extents are clamped to at least 1 so that for small triangles the threshold does
        // not shrink toward zero. For example, edges of extent 1000 and 500 give a threshold of
        // 5e-4.
        double s0 = Math.Max(1.0, Math.Max(Math.Abs(v0.X - v2.X), Math.Abs(v0.Y - v2.Y)));
        double s1 = Math.Max(1.0, Math.Max(Math.Abs(v1.X - v2.X), Math.Abs(v1.Y - v2.Y)));
        const double relEps = 1e-10;
        // Near-degenerate triangles return false rather than dividing by a tiny determinant.
        if (Math.Abs(detT) <= relEps * s0 * s1)
            return false;

        double alpha = d21y * d31x + d21x * d31y;
        double beta = (v2.Y - v0.Y) * d31x + (v0.X - v2.X) * d31y;
        // With clockwise winding all comparisons flip, so both windings are accepted without
        // normalising.
        if (detT < 0.0)
            return alpha <= 0.0 && beta <= 0.0 && (alpha + beta) >= detT;

        return alpha >= 0.0 && beta >= 0.0 && (alpha + beta) <= detT;
    }

    /// <summary>
    /// Builds per-parcel UV polygons from Forma <see cref="Parcel"/> boundaries (2D polyline + implicit closure).
    /// Skips parcels without a valid boundary (fewer than two UV vertices or an odd coordinate count).
    /// </summary>
    /// <param name="parcels">Parcels from a Forma model-space snapshot (may include empty lists).</param>
    /// <param name="eps">Tolerance on U/V for the closure-duplicate check.</param>
    /// <returns>
    /// One <see cref="Autodesk.Revit.DB.UV"/> list per eligible parcel, in input order.
    /// </returns>
    public static IList<IList<Autodesk.Revit.DB.UV>> BuildParcelUVData(
        IList<Parcel> parcels,
        double eps)
    {
        var parcelUVs = new List<IList<Autodesk.Revit.DB.UV>>(parcels.Count);
        foreach (var p in parcels)
        {
            var polyline = p.Boundary?.Polyline;
            // Points is a flat [u0, v0, u1, v1, ...] list; fewer than 4 numbers (two vertices) or
            // an odd count cannot form pairs.
            if (polyline?.Points == null || polyline.Points.Count < 4 || (polyline.Points.Count % 2) != 0)
                continue;

            int vertexCount = polyline.Points.Count / 2;
            var uvList = new List<Autodesk.Revit.DB.UV>(vertexCount + 1);
            for (int i = 0; i < vertexCount; i++)
                uvList.Add(new Autodesk.Revit.DB.UV(polyline.Points[i * 2], polyline.Points[i * 2 + 1]));

            var first = uvList[0];
            var last = uvList[uvList.Count - 1];
            // Closes the ring explicitly unless the last vertex already equals the first within
            // eps, e.g. 3 distinct vertices become 4 entries.
            if (Math.Abs(first.U - last.U) > eps || Math.Abs(first.V - last.V) > eps)
                uvList.Add(new Autodesk.Revit.DB.UV(first.U, first.V));

            parcelUVs.Add(uvList);
        }

        return parcelUVs;
    }
}
