/*
 * Builds what an alignment element needs from the engine's JSON. The engine alignment is loaded
 * with its units scaled to feet and sampled along its horizontal elements into one chain of
 * points. That chain gives bound line segments in 3D and flattened to plan, plus marker points at
 * the alignment's start and at each element's end. GetDisplayedHorizontalCurveEndsData works
 * separately on an already scaled alignment: it lists the station, point and neighbouring element
 * types at the ends of the displayed part and at the joints inside it.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Aec.AlignmentCLR;

namespace Autodesk.Revit.DB.Infrastructure
{
    /// <summary>
    /// An incoming alignment turned into what its element needs: the 3D and plan curves through the
    /// alignment, points at the ends of its horizontal elements and the instance transform.
    /// </summary>
    internal class RevitAlignmentData
    {
        /// <summary>Feet in one unit of the engine's JSON ("units": "m" or "ft", feet when absent).</summary>
        private static double GetScale(string json)
        {
            string units = (string)JsonNode.Parse(json)?["units"];
            // For example, "m" gives 1 / 0.3048 ≈ 3.28084 feet per unit, while "ft", a missing key
            // or any other text gives 1.
            return units == "m" ? 1.0 / 0.3048 : 1.0;
        }

        /// <summary>The engine's alignment in the document's internal units (feet).</summary>
        internal static Alignment3d GetScaledAlignment(string json)
        {
            if (string.IsNullOrEmpty(json))
                throw new Exceptions.InvalidOperationException("The alignment has no geometry.");
            return Alignment3d.FromJson(json, GetScale(json));
        }

        internal RevitAlignmentData(Document document, AlignmentData data)
        {
            JSON = data.JSON;
            // The GUID falls back from the incoming data to the JSON's "guid" key and then to a
            // new random GUID, so an alignment without one still gets an identity.
            GUID = data.GUID ?? (string)JsonNode.Parse(data.JSON)?["guid"] ?? Guid.NewGuid().ToString();
            Name = data.Name;
            Description = data.Description;
            DisplayedStartDistance = data.DisplayedStartDistance;
            DisplayedEndDistance = data.DisplayedEndDistance;

            // The engine alignment is disposed after sampling; only the computed lists and points
            // are kept.
            using (Alignment3d alignment = GetScaledAlignment(JSON))
            {
                var points = new List<XYZ>();
                double before = 0;
                foreach (HCurve curve in alignment.HorizontalCurves)
                {
                    // Arcs and sloped profiles are drawn as chords, at least four to an element.
                    int segments = curve.Type == HCurveType.HCurveType_Arc || alignment.Vertical != null ? 4 : 1;
                    // Every element after the first starts at i = 1, because its start is the
                    // previous element's last point, so no point is added twice. For example, an
                    // arc followed by another arc gives 5 + 4 = 9 points and 8 segments.
                    for (int i = before == 0 ? 0 : 1; i <= segments; i++)
                        points.Add(PointAt(document, alignment, before + curve.Length * i / segments));
                    // The last point added is this element's end, so Points3d and Points2d get one
                    // marker per element end.
                    Points3d.Add(Point.Create(points[points.Count - 1]));
                    Points2d.Add(Point.Create(Flat(points[points.Count - 1])));
                    before += curve.Length;
                }
                // The start marker is put in front after the loop, so the markers run from the
                // start through each element's end in order. With no horizontal elements, points
                // stays empty and this index throws.
                Points3d.Insert(0, Point.Create(points[0]));
                Points2d.Insert(0, Point.Create(Flat(points[0])));
                for (int i = 1; i < points.Count; i++)
                {
                    TypeCurves3d.Add(Line.CreateBound(points[i - 1], points[i]));
                    TypeCurves2d.Add(Line.CreateBound(Flat(points[i - 1]), Flat(points[i])));
                }
            }
        }

        private static XYZ Flat(XYZ point) => new XYZ(point.X, point.Y, 0);

        private static XYZ PointAt(Document document, Alignment3d alignment, double distance)
        {
            var point = new Vec3d();
            // The distance is clamped to the length, so a sample past the end, for example from
            // summed element lengths, is taken at the end.
            alignment.GetPointAtDistance(Math.Min(distance, alignment.Length), point, null);
            return Utilities.PointTransformedIntoRevitCoordinates(document, point);
        }

        internal string JSON { get; }
        internal string GUID { get; }
        internal string Name { get; }
        internal string Description { get; }
        internal double DisplayedStartDistance { get; }
        internal double DisplayedEndDistance { get; }
        internal IList<GeometryObject> TypeCurves3d { get; } = new List<GeometryObject>();
        internal IList<GeometryObject> TypeCurves2d { get; } = new List<GeometryObject>();
        internal IList<GeometryObject> Points3d { get; } = new List<GeometryObject>();
        internal IList<GeometryObject> Points2d { get; } = new List<GeometryObject>();
        /// <summary>
        /// InstanceTrf stays the identity, because the points are already in document coordinates.
        /// </summary>
        internal Transform InstanceTrf { get; } = Transform.Identity;

        /// <summary>
        /// The station, point and the horizontal element types before and after, at the start of
        /// the displayed part, at each joint of horizontal elements within it, and at its end.
        /// </summary>
        internal static IList<Tuple<double, Vec3d, HCurveType, HCurveType>> GetDisplayedHorizontalCurveEndsData(Alignment3d alignment, double startDistance, double endDistance)
        {
            var ends = new List<Tuple<double, Vec3d, HCurveType, HCurveType>>();
            void Add(double distance, HCurveType before, HCurveType after)
            {
                var point = new Vec3d();
                alignment.GetPointAtDistance(distance, point, null);
                ends.Add(Tuple.Create(alignment.GetStationAtDistance(distance), point, before, after));
            }

            IList<HCurve> curves = alignment.HorizontalCurves;
            // joint holds the distance along at the start of element i, and next holds the
            // distance at its end.
            double joint = 0;
            int first = -1;
            for (int i = 0; i < curves.Count; i++)
            {
                double next = joint + curves[i].Length;
                // The first element whose end lies past startDistance (with a 1e-9 tolerance)
                // contains the start. The "before" type is the previous element's type only when
                // the start falls exactly on this element's joint. For example, with lengths 10,
                // 20 and 30 and a start of 10, element 1 (ending at 30) holds the start, so before
                // is element 0's type and after is element 1's type.
                if (first < 0 && next > startDistance + 1.0e-9)
                {
                    first = i;
                    Add(startDistance, MathComparisonUtils.IsAlmostEqual(joint, startDistance) && i > 0 ? curves[i - 1].Type : HCurveType.HCurveType_Unknown, curves[i].Type);
                }
                // Joints strictly inside the displayed part are added with the types on both
                // sides. The last element's end is never added here, because it has no next
                // element.
                if (first >= 0 && i + 1 < curves.Count && next < endDistance - 1.0e-9)
                    Add(next, curves[i].Type, curves[i + 1].Type);
                // The element that reaches endDistance closes the list, and its "after" type is
                // the next element's only when the end falls on the joint. Continuing the example
                // with an end of 30: the entries are 10 and 30, and 30's after type is element
                // 2's. An end beyond the total length adds no end entry, and a start at or beyond
                // it adds nothing at all.
                if (next >= endDistance - 1.0e-9)
                {
                    Add(endDistance, curves[i].Type, MathComparisonUtils.IsAlmostEqual(next, endDistance) && i + 1 < curves.Count ? curves[i + 1].Type : HCurveType.HCurveType_Unknown);
                    break;
                }
                joint = next;
            }
            return ends;
        }
    }
}
