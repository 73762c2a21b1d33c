using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt;
using Curve = Autodesk.DesignScript.Geometry.Curve;
using Line = Autodesk.DesignScript.Geometry.Line;
using Point = Autodesk.DesignScript.Geometry.Point;
using Vector = Autodesk.DesignScript.Geometry.Vector;

namespace AnalyticalAutomation.Utilities
{
    // The namespace AnalyticalAutomation.Geometry would hide the geometry type.
    using Geometry = Autodesk.DesignScript.Geometry.Geometry;

    /// <summary>
    /// Trim/extend data of the elements met at an intersection node, and the moves that bring an
    /// element's end onto another element.
    /// </summary>
    internal static class TrimExtendDataUtils
    {
        /// <summary>
        /// Data for each node: with the element's geometry from the list when it is mapped, else
        /// (read-only) from its location in the document. Nodes without geometry are left out.
        /// </summary>
        public static List<TrimExtendData> GetTrimExtendData(this List<IntersectionNode> nodes, Dictionary<long, int> indexMap, List<Geometry> geometry)
        {
            var manager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document);
            var result = new List<TrimExtendData>();
            foreach (var node in nodes.Where(n => n?.Id != null))
            {
                var nodeGeometry = AdjustmentUtilities.GetGeometry(node.Id, geometry, indexMap);
                if (nodeGeometry == null) continue;
                result.Add(new TrimExtendData(node.Id, nodeGeometry, node.End, !indexMap.ContainsKey(node.Id.Value),
                                              manager != null && manager.HasAssociation(node.Id)));
            }
            return result;
        }

        public static void DisposeAll(this List<TrimExtendData> data)
        {
            data?.ForEach(d => d?.Dispose());
        }

        /// <summary>
        /// The data (of another element) whose geometry lies closest to the point, or to the
        /// origin's end when no point is given; null when there is none.
        /// </summary>
        public static TrimExtendData GetClosestTrimExtendData(List<TrimExtendData> data, TrimExtendData origin,
            Dictionary<long, ElementGeometricalData> geomDataDict, Point point = null)
        {
            point ??= origin.Geometry.GetDefaultPoint(origin.End);
            return data.Where(d => d != null && d.Id.Value != origin.Id.Value && d.Geometry != null)
                       .OrderBy(d => d.Geometry.DistanceTo(point)).FirstOrDefault();
        }

        /// <summary>The data (of other elements) whose geometry lies within the tolerance of the origin's end.</summary>
        public static List<TrimExtendData> GetAllTrimExtendDataInTolerance(this List<TrimExtendData> data, TrimExtendData origin,
            double tolerance, Dictionary<long, ElementGeometricalData> geomDataDict)
        {
            var point = origin.Geometry.GetDefaultPoint(origin.End);
            return data.Where(d => d != null && d.Id.Value != origin.Id.Value && d.Geometry != null && d.Geometry.DistanceTo(point) <= tolerance).ToList();
        }

        /// <summary>
        /// Whether the element's location line crosses the plane (is not parallel to it) with its
        /// nearer end within the element's tolerance of it (any distance when the options ignore
        /// the tolerance); end is that end (0 or 1), -1 when the element has no location line.
        /// </summary>
        public static bool CanTrimExtend(Element element, Autodesk.Revit.DB.Plane plane, InflateOptions options,
            Dictionary<long, ElementGeometricalData> geomDataDict, out int end)
        {
            end = -1;
            if (!(element?.Location is LocationCurve location) || plane == null) return false;
            var curve = location.Curve;
            double d0 = (curve.GetEndPoint(0) - plane.Origin).DotProduct(plane.Normal);
            double d1 = (curve.GetEndPoint(1) - plane.Origin).DotProduct(plane.Normal);
            if (Math.Abs(d0 - d1) < RevitShared.Tolerance) return false;
            end = Math.Abs(d0) <= Math.Abs(d1) ? 0 : 1;
            return options.IgnoreTol || Math.Min(Math.Abs(d0), Math.Abs(d1)) <= ElementGeometricalData.GetTolerance(element, geomDataDict);
        }

        /// <summary>
        /// Of the other elements' data, the one whose plane the current end reaches first: the
        /// current geometry must cross the plane, within that element's tolerance unless the
        /// options ignore it. Null when none does.
        /// </summary>
        public static TrimExtendData GetBestTrimExtendData(List<Revit.Elements.Element> elements, Dictionary<long, int> indexMap,
            List<Geometry> geometry, ref List<TrimExtendData> data, TrimExtendData current, InflateOptions options,
            Dictionary<long, ElementGeometricalData> geomDataDict)
        {
            var point = current.Geometry.GetDefaultPoint(current.End);
            var direction = current.Plane?.Normal;
            TrimExtendData best = null;
            double bestDistance = double.MaxValue;
            foreach (var candidate in data.Where(d => d != null && d.Id.Value != current.Id.Value && d.Plane != null))
            {
                if (direction != null && direction.IsAlmostParallel(candidate.Plane.Normal) && current.Geometry is Autodesk.DesignScript.Geometry.Surface)
                    continue;
                double distance = candidate.Plane.DistanceTo(point);
                double tolerance = ElementGeometricalData.GetTolerance(RevitShared.Document.GetElement(candidate.Id), geomDataDict);
                if ((options.IgnoreTol || distance <= tolerance) && distance < bestDistance)
                {
                    best = candidate;
                    bestDistance = distance;
                }
            }
            return best;
        }

        /// <summary>
        /// Moves the target's end onto the reference: a line's end to where it passes closest to
        /// the reference line (the reference's middle when it is not a line, within the target's
        /// tolerance when asked), other geometry onto the reference's plane.
        /// </summary>
        public static void AdjustGeometryEnd(Dictionary<long, int> indexMap, ref List<Geometry> geometry, TrimExtendData target,
            TrimExtendData reference, Dictionary<long, ElementGeometricalData> geomDataDict, bool withinTolerance = true)
        {
            if (target == null || reference == null || !indexMap.TryGetValue(target.Id.Value, out int index) || geometry[index] == null)
                return;
            double tolerance = withinTolerance ? ElementGeometricalData.GetTolerance(RevitShared.Document.GetElement(target.Id), geomDataDict) : double.MaxValue;
            if (geometry[index] is Line line && target.End != -1)
            {
                var meeting = reference.Geometry is Line referenceLine ? ClosestPointOnSecond(line, referenceLine)
                                                                      : reference.Geometry.GetDefaultPoint(-1);
                if (meeting == null) return;
                var moved = MoveEnd(line, target.End, meeting, tolerance);
                if (moved == null) return;
                geometry[index] = moved;
            }
            else if (reference.Plane != null)
            {
                geometry[index] = AdjustmentUtilities.TrimExtendGeometryOnReferencePlane(reference.Plane, geometry[index], tolerance);
            }
            target.Update(geometry[index]);
        }

        /// <summary>
        /// Brings the ends of the pair onto the line where they meet (the given line, else where
        /// their planes intersect): each line's end to where that line passes closest to it, other
        /// geometry onto the partner's plane. The ends are recorded as visited. Returns the meeting
        /// point of the first element; null when there is no pair or no meeting line.
        /// </summary>
        public static Point AdjustTrimExtendDataPairGeometries(TrimExtendDataPair pair, InflateOptions options,
            List<Revit.Elements.Element> elements, Dictionary<long, int> indexMap, ref List<Geometry> geometry,
            ref Dictionary<long, List<int>> visitedElements, Dictionary<long, ElementGeometricalData> geomDataDict,
            Line intersectionLine = null, ICollection<long> raftersMainBeams = null)
        {
            if (pair == null) return null;
            var meetingLine = intersectionLine ?? pair.Item1.Plane.IntersectPlane(pair.Item2.Plane);
            if (meetingLine == null) return null;
            Point result = null;
            foreach (var (item, partner) in new[] { (pair.Item1, pair.Item2), (pair.Item2, pair.Item1) })
            {
                if (!indexMap.TryGetValue(item.Id.Value, out int index) || geometry[index] == null || item.End == -1) continue;
                Point meeting;
                if (geometry[index] is Line line)
                {
                    meeting = ClosestPointOnSecond(line, meetingLine);
                    if (meeting == null) continue;
                    geometry[index] = MoveEnd(line, item.End, meeting, double.MaxValue);
                }
                else
                {
                    geometry[index] = AdjustmentUtilities.TrimExtendGeometryOnReferencePlane(partner.Plane, geometry[index], double.MaxValue);
                    meeting = meetingLine.ClosestPointTo(geometry[index].GetDefaultPoint(item.End));
                }
                result ??= meeting;
                item.Update(geometry[index]);
                visitedElements.Add(item.Id.Value, item.End);
            }
            return result;
        }

        /// <summary>The line with its end (0 start, 1 end) at the point; null when that moves it farther than the tolerance or leaves it without length.</summary>
        private static Line MoveEnd(Line line, int end, Point point, double tolerance)
        {
            var current = end == 0 ? line.StartPoint : line.EndPoint;
            var other = end == 0 ? line.EndPoint : line.StartPoint;
            if (current.DistanceTo(point) > tolerance || other.IsAlmostEqualTo(point)) return null;
            return end == 0 ? Line.ByStartPointEndPoint(point, other) : Line.ByStartPointEndPoint(other, point);
        }

        /// <summary>The point of the second (unbounded) line closest to the first (unbounded) line; null when they are parallel.</summary>
        internal static Point ClosestPointOnSecond(Line first, Line second)
        {
            Vector u = first.Direction, v = second.Direction, w = Vector.ByTwoPoints(first.StartPoint, second.StartPoint);
            double a = u.Dot(u), b = u.Dot(v), c = v.Dot(v), d = u.Dot(w), e = v.Dot(w);
            double denominator = a * c - b * b;
            if (Math.Abs(denominator) < 1e-12 * a * c) return null;
            double t = (b * d - a * e) / denominator;
            return second.StartPoint.Add(v.Scale(t));
        }
    }
}
