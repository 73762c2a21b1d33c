using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using DynamoCoreExtensionsTeltaLia;
using DSGeometry = Autodesk.DesignScript.Geometry.Geometry;
using DSCurve = Autodesk.DesignScript.Geometry.Curve;
using DSLine = Autodesk.DesignScript.Geometry.Line;
using DSPlane = Autodesk.DesignScript.Geometry.Plane;
using DSPoint = Autodesk.DesignScript.Geometry.Point;
using DSSurface = Autodesk.DesignScript.Geometry.Surface;

namespace AnalyticalAutomation.Utilities
{
    /// <summary>
    /// Bounding-box searches and sizes the adjustment and evaluation nodes share.
    /// </summary>
    internal static class AdjustmentUtilities
    {
        /// <summary>
        /// Bounding boxes of the document's elements of the categories, by id; with element ids
        /// given, only those elements are mapped. Elements without a box are left out.
        /// </summary>
        public static Dictionary<ElementId, BoundingBoxXYZ> GetElementsBoundingBoxMap(IEnumerable<BuiltInCategory> categories,
                                                                                     ICollection<ElementId> elementIds = null)
        {
            var map = new Dictionary<ElementId, BoundingBoxXYZ>();
            var document = RevitShared.Document;
            foreach (var category in categories)
            {
                foreach (var element in new FilteredElementCollector(document).OfCategory(category).WhereElementIsNotElementType())
                {
                    if (elementIds != null && !elementIds.Contains(element.Id))
                        continue;
                    var box = GetBoundingBox(element);
                    if (box != null)
                        map[element.Id] = box;
                }
            }
            return map;
        }

        /// <summary>
        /// Ids of the mapped elements whose boxes meet the element's box, inflated as the options
        /// say; the element itself is not among them.
        /// </summary>
        public static List<ElementId> FindJoinedElements(Element element, Dictionary<ElementId, BoundingBoxXYZ> boundingBoxMap, InflateOptions options)
        {
            var joined = new List<ElementId>();
            var box = GetBoundingBox(element);
            if (box == null || boundingBoxMap == null)
                return joined;

            double tol = options.IgnoreTol ? options.Epsilon : options.DefaultTolerance;
            double minX = box.Min.X, minY = box.Min.Y, minZ = box.Min.Z, maxX = box.Max.X, maxY = box.Max.Y, maxZ = box.Max.Z;
            bool sides = options.Type == InflateType.LeftRight || options.Type == InflateType.AllSides ||
                         options.Type == InflateType.AllAround || options.Type == InflateType.AllAroundTop;
            if (sides)
            {
                minX -= tol; minY -= tol; maxX += tol; maxY += tol;
            }
            switch (options.Type)
            {
                case InflateType.TopOnly:
                    minZ = maxZ - options.Epsilon; maxZ += tol;
                    break;
                case InflateType.BottomOnly:
                    maxZ = minZ + options.Epsilon; minZ -= tol;
                    break;
                case InflateType.AllSides:
                    minZ -= tol; maxZ += tol;
                    break;
                case InflateType.AllAroundTop:
                    maxZ += tol;
                    break;
            }

            foreach (var pair in boundingBoxMap)
            {
                if (pair.Key == element.Id)
                    continue;
                var other = pair.Value;
                if (other.Min.X <= maxX && other.Max.X >= minX && other.Min.Y <= maxY && other.Max.Y >= minY &&
                    other.Min.Z <= maxZ && other.Max.Z >= minZ)
                    joined.Add(pair.Key);
            }
            return joined;
        }

        /// <summary>
        /// The distance within which other elements count as surrounding the element: half its
        /// thickness, never less than the default search tolerance.
        /// </summary>
        public static double GetSurroundingTolerance(Element element, double thickness)
        {
            double defaultTolerance = new InflateOptions().DefaultTolerance;
            if (element == null || thickness <= 0)
                return defaultTolerance;
            return Math.Max(thickness / 2.0, defaultTolerance);
        }

        /// <summary>
        /// Thickness (Item1) and width (Item2) of a structural element from its box: floors and
        /// beams are as thick as they are high, walls and columns as their smaller side.
        /// </summary>
        public static Tuple<double, double> ComputeThickness(Element element, bool useOnlyStructuralLayer = true)
        {
            var box = GetBoundingBox(element);
            if (box == null)
                return Tuple.Create(-1.0, -1.0);
            double dx = box.Max.X - box.Min.X, dy = box.Max.Y - box.Min.Y, dz = box.Max.Z - box.Min.Z;
            double small = Math.Min(dx, dy), large = Math.Max(dx, dy);
            switch (element.Category?.BuiltInCategory)
            {
                case BuiltInCategory.OST_Floors:
                case BuiltInCategory.OST_StructuralFraming:
                case BuiltInCategory.OST_StructuralFoundation:
                    return Tuple.Create(dz, small);
                case BuiltInCategory.OST_Walls:
                    return Tuple.Create(small, dz);
                default:
                    return Tuple.Create(small, large);
            }
        }

        /// <summary>Pairs each element with the geometry at the same place in the parallel list (a repeated element keeps its first).</summary>
        public static Dictionary<Revit.Elements.Element, DSGeometry> AsDictionary(this List<Revit.Elements.Element> elements, List<DSGeometry> geometry)
        {
            var result = new Dictionary<Revit.Elements.Element, DSGeometry>();
            for (int i = 0; i < elements.Count && i < geometry.Count; i++)
            {
                if (elements[i] != null && !result.ContainsKey(elements[i]))
                    result.Add(elements[i], geometry[i]);
            }
            return result;
        }

        /// <summary>Geometrical data by its key (element or type id).</summary>
        public static Dictionary<long, ElementGeometricalData> AsDictionary(this List<ElementGeometricalData> geomData)
        {
            var result = new Dictionary<long, ElementGeometricalData>();
            foreach (var data in geomData.Where(d => d != null))
                result.TryAdd(data.Id, data);
            return result;
        }

        /// <summary>The document's levels, lowest first.</summary>
        public static List<Level> GetLevelsByElevation()
        {
            return new FilteredElementCollector(RevitShared.Document).OfClass(typeof(Level)).Cast<Level>().OrderBy(l => l.Elevation).ToList();
        }

        /// <summary>
        /// The level elevation (graph units) each end of each element is to be aligned to, keyed by
        /// (element id, 0 for the top or start, 1 for the bottom or end): the nearest level within the
        /// element's tolerance, else positive infinity. Columns and walls reach as far as their
        /// height times their factor, floors and beams as far as their thickness times theirs.
        /// Counts the aligned ends per level id.
        /// </summary>
        public static Dictionary<Tuple<long, int>, double> GetElevationsForVerticalAlignment(Dictionary<Revit.Elements.Element, DSGeometry> elements,
            List<Level> levels, ref Dictionary<long, int> levelsToAlign, Dictionary<long, ElementGeometricalData> geomDataDict,
            double factorForColumnsAndWalls, double factorForFloors, double factorForBeams)
        {
            var result = new Dictionary<Tuple<long, int>, double>();
            foreach (var pair in elements)
            {
                var element = pair.Key.InternalElement;
                if (element?.Category == null || pair.Value == null)
                    continue;
                double top, bottom, tolerance;
                var box = pair.Value.BoundingBox;
                switch (element.Category.BuiltInCategory)
                {
                    case BuiltInCategory.OST_Columns:
                    case BuiltInCategory.OST_StructuralColumns:
                    case BuiltInCategory.OST_Walls:
                        (top, bottom) = (box.MaxPoint.Z, box.MinPoint.Z);
                        tolerance = (top - bottom) * factorForColumnsAndWalls;
                        break;
                    case BuiltInCategory.OST_Floors:
                    case BuiltInCategory.OST_FabricAreas:
                        (top, bottom) = (box.MaxPoint.Z, box.MinPoint.Z);
                        tolerance = Converter.FromRevit(Math.Max(0, ElementGeometricalData.GetThickness(element, geomDataDict))) * factorForFloors;
                        break;
                    case BuiltInCategory.OST_StructuralFraming when pair.Value is DSCurve curve:
                        (top, bottom) = (curve.StartPoint.Z, curve.EndPoint.Z);
                        tolerance = Converter.FromRevit(Math.Max(0, ElementGeometricalData.GetThickness(element, geomDataDict))) * factorForBeams;
                        break;
                    default:
                        continue;
                }
                result[Tuple.Create(element.Id.Value, 0)] = NearestLevelElevation(top, tolerance, levels, levelsToAlign);
                result[Tuple.Create(element.Id.Value, 1)] = NearestLevelElevation(bottom, tolerance, levels, levelsToAlign);
            }
            return result;
        }

        private static double NearestLevelElevation(double elevation, double tolerance, List<Level> levels, Dictionary<long, int> levelsToAlign)
        {
            var nearest = levels.OrderBy(l => Math.Abs(Converter.FromRevit(l.Elevation) - elevation)).FirstOrDefault();
            if (nearest == null || Math.Abs(Converter.FromRevit(nearest.Elevation) - elevation) > tolerance + RevitShared.Tolerance)
                return double.PositiveInfinity;
            levelsToAlign[nearest.Id.Value] = levelsToAlign.TryGetValue(nearest.Id.Value, out int count) ? count + 1 : 1;
            return Converter.FromRevit(nearest.Elevation);
        }

        /// <summary>
        /// Brings the end (of a line) or the corners (of a flat surface bounded by lines) that lie
        /// within the offset of the plane onto it; other geometry, and geometry farther away, stays.
        /// </summary>
        public static DSGeometry TrimExtendGeometryOnReferencePlane(DSPlane plane, DSGeometry geometry, double offset)
        {
            double Distance(DSPoint p) => Autodesk.DesignScript.Geometry.Vector.ByTwoPoints(plane.Origin, p).Dot(plane.Normal);
            switch (geometry)
            {
                case DSLine line:
                {
                    double d0 = Distance(line.StartPoint), d1 = Distance(line.EndPoint);
                    if (Math.Abs(d0 - d1) < RevitShared.Tolerance || Math.Min(Math.Abs(d0), Math.Abs(d1)) > offset)
                        return geometry;
                    var direction = Autodesk.DesignScript.Geometry.Vector.ByTwoPoints(line.StartPoint, line.EndPoint);
                    var onPlane = line.StartPoint.Add(direction.Scale(d0 / (d0 - d1)));
                    bool moveStart = Math.Abs(d0) <= Math.Abs(d1);
                    var other = moveStart ? line.EndPoint : line.StartPoint;
                    if (onPlane.IsAlmostEqualTo(other))
                        return geometry;
                    return moveStart ? DSLine.ByStartPointEndPoint(onPlane, other) : DSLine.ByStartPointEndPoint(other, onPlane);
                }
                case DSSurface surface when surface.Faces.Length == 1 && surface.Faces[0].Loops.Length == 1 &&
                                            surface.PerimeterCurves().All(c => c is DSLine):
                {
                    var corners = surface.PerimeterCurves().Select(c => c.StartPoint)
                        .Select(p => Math.Abs(Distance(p)) <= offset ? plane.ClosestPointTo(p) : p).ToList();
                    return DSSurface.ByPerimeterPoints(corners);
                }
                default:
                    return geometry;
            }
        }

        /// <summary>
        /// The geometry projected onto the plane: curves piece by piece; a surface parallel to the
        /// plane is moved onto it, another one is flattened from its outer boundary.
        /// </summary>
        public static DSGeometry PullGeometryOntoPlane(this DSGeometry geometry, DSPlane plane)
        {
            switch (geometry)
            {
                case DSCurve curve:
                    return curve.PullOntoPlane(plane);
                case DSSurface surface:
                {
                    var normal = surface.NormalAtParameter(0.5, 0.5);
                    var point = surface.PointAtParameter(0.5, 0.5);
                    if (normal.Cross(plane.Normal).Length < RevitShared.Tolerance)
                        return surface.Translate(Autodesk.DesignScript.Geometry.Vector.ByTwoPoints(point, plane.ClosestPointTo(point)));
                    if (surface.Faces.Any(f => f.Loops.Length > 1))
                        throw new NotSupportedException("A surface with openings can only be pulled onto a parallel plane.");
                    return DSSurface.ByPatch(Autodesk.DesignScript.Geometry.PolyCurve.ByJoinedCurves(surface.PerimeterCurves().Select(c => c.PullOntoPlane(plane))));
                }
                default:
                    throw new NotSupportedException($"{geometry?.GetType().Name} cannot be pulled onto a plane.");
            }
        }

        /// <summary>
        /// Moves each end of a line (each corner of a flat surface bounded by lines) in plan onto the
        /// reference planes within the threshold: onto the nearest intersection of two of them, else
        /// onto the nearest one. The element is recorded as aligned when anything moved.
        /// </summary>
        public static DSGeometry AlignGeometryOnReferencePlanes(this Revit.Elements.Element element, PlaneIntersectionResults planesMutualIntersectionsMap,
            Dictionary<int, DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt.PlaneEquation> planeEquations, DSGeometry geometry,
            double distanceThreshold, HashSet<long> alignedElements, Dictionary<long, ElementGeometricalData> geomDataDict)
        {
            bool moved = false;
            DSPoint Align(DSPoint point)
            {
                var near = PlaneIntersectionUtils.CalculatePointPlaneDistances(planeEquations, point, distanceThreshold);
                if (near.Count == 0)
                    return point;
                DSPoint aligned = null;
                if (near.Count > 1)
                {
                    var nearEquations = near.Keys.ToDictionary(k => k, k => planeEquations[k]);
                    var intersections = PlaneIntersectionUtils.GetIntersections(planesMutualIntersectionsMap, nearEquations);
                    aligned = PlaneIntersectionUtils.FindClosestPlaneIntersectionsTo(planesMutualIntersectionsMap, intersections, point, distanceThreshold);
                }
                if (aligned == null)
                {
                    var p = planeEquations[near.OrderBy(n => n.Value).First().Key];
                    double length = Math.Sqrt(p.A * p.A + p.B * p.B + p.C * p.C);
                    double d = (p.A * point.X + p.B * point.Y + p.C * point.Z + p.D) / length;
                    aligned = DSPoint.ByCoordinates(point.X - d * p.A / length, point.Y - d * p.B / length, point.Z - d * p.C / length);
                }
                aligned = DSPoint.ByCoordinates(aligned.X, aligned.Y, point.Z);
                if (!aligned.IsAlmostEqualTo(point))
                    moved = true;
                return aligned;
            }

            DSGeometry result = geometry;
            switch (geometry)
            {
                case DSLine line:
                {
                    var start = Align(line.StartPoint);
                    var end = Align(line.EndPoint);
                    result = moved && !start.IsAlmostEqualTo(end) ? DSLine.ByStartPointEndPoint(start, end) : geometry;
                    break;
                }
                case DSSurface surface when surface.Faces.Length == 1 && surface.Faces[0].Loops.Length == 1 &&
                                            surface.PerimeterCurves().All(c => c is DSLine):
                {
                    var corners = surface.PerimeterCurves().Select(c => Align(c.StartPoint)).ToList();
                    result = moved ? DSSurface.ByPerimeterPoints(corners) : geometry;
                    break;
                }
            }
            if (moved && result != geometry)
                alignedElements.Add(element.Id);
            return result;
        }

        /// <summary>Each element's place in the list by its id (a repeated element keeps its first).</summary>
        public static Dictionary<long, int> GetElementsIndexMap(this List<Revit.Elements.Element> elements)
        {
            var map = new Dictionary<long, int>();
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i]?.InternalElement != null)
                    map.TryAdd(elements[i].InternalElement.Id.Value, i);
            }
            return map;
        }

        /// <summary>
        /// Two nodes per element, for its start (0) and end (1), in that order: the mapped elements
        /// whose boxes meet the element's box and that reach that end within the element's
        /// tolerance, by one of their own ends (0, 1) or along their length (-1).
        /// </summary>
        public static List<ParentIntersectionNode> BuildIntersections(List<Revit.Elements.Element> elements,
            Dictionary<ElementId, BoundingBoxXYZ> boundingBoxMap, List<DSGeometry> geometry, Dictionary<long, int> indexMap,
            Dictionary<long, ElementGeometricalData> geomDataDict, InflateOptions options)
        {
            var result = new List<ParentIntersectionNode>();
            foreach (var element in elements.Where(e => e?.InternalElement != null))
            {
                var id = element.InternalElement.Id;
                if (!indexMap.TryGetValue(id.Value, out int index) || geometry[index] == null)
                    continue;
                double tolerance = ElementGeometricalData.GetTolerance(element.InternalElement, geomDataDict);
                var joined = FindJoinedElements(element.InternalElement, boundingBoxMap, options);
                for (int end = 0; end < 2; end++)
                {
                    var point = DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt.Extensions.GetDefaultPoint(geometry[index], end);
                    var children = new List<IntersectionNode>();
                    foreach (var joinedId in joined)
                    {
                        var other = GetGeometry(joinedId, geometry, indexMap);
                        int? otherEnd = other == null ? null : GetEndAt(other, point, tolerance);
                        if (otherEnd != null)
                            children.Add(new IntersectionNode(joinedId, otherEnd.Value));
                    }
                    result.Add(new ParentIntersectionNode(id, end, children));
                }
            }
            return result;
        }

        /// <summary>
        /// Adds a node (the candidate's end) for each candidate that is connected: its box meets a
        /// support's (column or wall) box, or, when asked, it has an intersection node with
        /// elements met in the groups. Nodes already listed are not repeated.
        /// </summary>
        public static void GetIntersectionNodes(InflateOptions options, Dictionary<ElementId, BoundingBoxXYZ> supportsBoundingBoxMap,
            List<DSGeometry> geometry, Dictionary<long, int> indexMap, List<IGrouping<ElementId, ParentIntersectionNode>> intersectionGroups,
            List<TrimExtendData> candidates, ref List<IntersectionNode> nodes, Dictionary<long, ElementGeometricalData> geomDataDict,
            bool useIntersectionGroups)
        {
            foreach (var candidate in candidates.Where(c => c != null))
            {
                var element = RevitShared.Document.GetElement(candidate.Id);
                bool connected = element != null && FindJoinedElements(element, supportsBoundingBoxMap, options).Count > 0;
                if (!connected && useIntersectionGroups && intersectionGroups != null)
                    connected = intersectionGroups.Any(g => g.Key.Value == candidate.Id.Value && g.Any(n => n.Children.Count > 0));
                var node = new IntersectionNode(candidate.Id, candidate.End);
                if (connected && !nodes.Contains(node))
                    nodes.Add(node);
            }
        }

        /// <summary>
        /// Where the beam's end (0 start, 1 end) goes: when it is to be connected, onto the support
        /// where the beam's line passes closest to the support's line (the support's closest point
        /// when either is not a line); otherwise the end stays.
        /// </summary>
        public static DSPoint ConnectMainBeamEndWithSupportAtEnd(DSGeometry support, DSCurve beam, int end, bool connect)
        {
            var endPoint = end == 0 ? beam.StartPoint : beam.EndPoint;
            if (!connect || support == null)
                return endPoint;
            if (support is DSLine supportLine && beam is DSLine beamLine)
                return TrimExtendDataUtils.ClosestPointOnSecond(beamLine, supportLine) ?? supportLine.ClosestPointTo(endPoint);
            return support.ClosestPointTo(endPoint);
        }

        /// <summary>The element's geometry: from the list when it is mapped, else its location in graph units.</summary>
        internal static DSGeometry GetGeometry(ElementId id, List<DSGeometry> geometry, Dictionary<long, int> indexMap)
        {
            if (indexMap.TryGetValue(id.Value, out int index))
                return geometry[index];
            return RevitShared.Document.GetElement(id)?.Location is LocationCurve location
                ? Revit.GeometryConversion.RevitToProtoCurve.ToProtoType(location.Curve, true) : null;
        }

        /// <summary>Which end of the geometry lies within the tolerance of the point (0, 1), -1 when only its length does, null when neither.</summary>
        internal static int? GetEndAt(DSGeometry geometry, DSPoint point, double tolerance)
        {
            double d0 = DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt.Extensions.GetDefaultPoint(geometry, 0).DistanceTo(point);
            double d1 = DynamoRevitExtensionsTeltaLia.RvtElementsSuppsDynRvt.Extensions.GetDefaultPoint(geometry, 1).DistanceTo(point);
            if (Math.Min(d0, d1) <= tolerance)
                return d0 <= d1 ? 0 : 1;
            return geometry.DistanceTo(point) <= tolerance ? -1 : null;
        }

        /// <summary>
        /// The joined element's line moved in plan so that its lower end stands on the reference
        /// line's upper end; other geometry gives null.
        /// </summary>
        public static DSGeometry AlignGeometryWithReference(DSGeometry reference, DSGeometry joined)
        {
            if (!(reference is DSCurve referenceCurve) || !(joined is DSCurve joinedCurve))
                return null;
            var top = referenceCurve.StartPoint.Z >= referenceCurve.EndPoint.Z ? referenceCurve.StartPoint : referenceCurve.EndPoint;
            var bottom = joinedCurve.StartPoint.Z <= joinedCurve.EndPoint.Z ? joinedCurve.StartPoint : joinedCurve.EndPoint;
            return joined.Translate(top.X - bottom.X, top.Y - bottom.Y, 0);
        }

        /// <summary>The element's box, or the box around its location when the host gives none.</summary>
        internal static BoundingBoxXYZ GetBoundingBox(Element element)
        {
            var box = element?.get_BoundingBox(null);
            if (box != null)
                return box;
            var points = GetLocationPoints(element);
            if (points.Count == 0)
                return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))
            };
        }

        /// <summary>The ends of the element's location line, or its location point; none without a location.</summary>
        internal static List<XYZ> GetLocationPoints(Element element)
        {
            switch (element?.Location)
            {
                case LocationCurve curve:
                    return new List<XYZ> { curve.Curve.GetEndPoint(0), curve.Curve.GetEndPoint(1) };
                case LocationPoint point:
                    return new List<XYZ> { point.Point };
                default:
                    return new List<XYZ>();
            }
        }
    }
}
