/*
 * Loads Forma road centerlines from a local JSON file or from a cached network representation, and
 * turns them into draw buffers stored on a CacheEntry. Load picks the source and ParseJson runs
 * the pipeline: deserialize, scale and transform the centerlines, merge nearby polylines, split
 * open polylines that revisit a vertex, and offset them into width regions. Those regions are
 * flattened into closed 2D loops, matched against cached terrain meshes and clamped onto them. The
 * clamped meshes are needed afterwards to clamp the centerlines, so the surface step always runs
 * before the line step. Both draws grow one shared Outline, and failures are logged and reported
 * through LoadError rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.DirectContext3D;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.FCC.SketchSelection;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Holds no per-instance state, only constants and one static conversion factor, so one
    /// instance can serve any number of Load calls.
    /// </summary>
    internal class FormaRoadDataLoader : IFormaDataLoader
    {
        private const int FloatsPerVertex = 4;
        private const double DefaultRoadWidthMeters = 6.0;
        private const int MaxAdaptiveWidthRounds = 4;
        private const double AdaptiveWidthShrinkFactor = 0.8;
        private const double AdaptiveWidthMinRatio = 0.35;
        private const double AdaptiveWidthChangeTolerance = 1e-9;

        /// <summary>
        /// Revit stores lengths internally in feet, so this is the number of feet in one meter
        /// (about 3.28084). ParseJson uses it as the scale when the data gives no positive geo
        /// scale.
        /// </summary>
        private static readonly double s_metersToFeet = UnitUtils.ConvertToInternalUnits(1.0, UnitTypeId.Meters);

        /// <summary>
        /// A null data object passes null to ToScenarioModelType instead of calling GetProperty, so
        /// the answer then depends on how that method maps null.
        /// </summary>
        public bool CanHandle(ExternalDataType data)
        {
            return ScenarioModelTypes.ToScenarioModelType(data?.GetProperty("ScenarioModelType")) == SupportedDataType.Roads;
        }

        public CacheEntry Load(Document doc, ExternalDataType data)
        {
            string source = data.DataSource;
            try
            {
                // Any exception from either path, including one thrown before the inner try blocks
                // are reached, ends here and yields an entry flagged with LoadError rather than
                // propagating to the caller.
                return LoaderUtils.IsNetworkUrl(source) ? LoadFromUrl(doc, data) : LoadFromFile(doc, source, data);
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("FormaRoadDataLoader: Failed to load " + source + ": " + ex.Message);
                return new CacheEntry { DataSource = source, LoadError = true };
            }
        }

        /// <summary>
        /// Reads the JSON from the Forma UI provider's cached representation rather than
        /// downloading it. An empty result clears the model-space cache for this source and returns
        /// the entry without draws.
        /// </summary>
        private CacheEntry LoadFromUrl(Document doc, ExternalDataType data)
        {
            string source = data.DataSource;
            CacheEntry ce = new CacheEntry { DataSource = source };
            try
            {
                // Both the Application and the service lookup can yield null; the null-conditional
                // chain turns either case into an empty json string, which takes the early-return
                // branch below.
                var uiProvider = doc.Application?.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
                string json = uiProvider?.GetCachedRepresentationContent(doc, source)?.String;
                if (string.IsNullOrEmpty(json))
                {
                    FormaModelSpaceCacheHelper.Clear( doc, source);
                    Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo($"Failed to get representation content for {source} of {data.DisplayName} .");
                    return ce;
                }
                // FileSize here is the string's character count, not a byte count.
                // LastWriteTimeUtc is set to the load time because a network representation has no
                // file timestamp.
                ce.FileSize = json.Length;
                ce.LastWriteTimeUtc = DateTime.UtcNow;
                double geoScale = LoaderUtils.GetGeoScale(data);
                ParseJson(doc, json, geoScale, data, ref ce);
                ce.GeoScale = geoScale;
                ce.LoadError = false;
                return ce;
            }
            catch (Exception ex)
            {
                // On failure any draws already added by ParseJson are discarded and the outline is
                // reset to invalid, so a half-built entry is never rendered. The cached transform
                // for the source is cleared as well.
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("FormaRoadDataLoader: Failed to load " + source + ": " + ex.Message);
                ce.LoadError = true;
                ce.Draws.Clear();
                ce.Outline = LoaderUtils.CreateInvalidOutline();
                FormaModelSpaceCacheHelper.Clear( doc, source);
                return ce;
            }
        }

        /// <summary>
        /// FileSize and LastWriteTimeUtc are taken from the file itself, so a caller comparing them
        /// against the file on disk can tell when the entry is stale.
        /// </summary>
        private CacheEntry LoadFromFile(Document doc, string filePath, ExternalDataType data)
        {
            CacheEntry ce = new CacheEntry { DataSource = filePath };
            try
            {
                FileInfo fi = new FileInfo(filePath);
                // A missing file is flagged as an error, but unlike the exception path it does not
                // clear the cached transform for this source.
                if (!fi.Exists) { ce.LoadError = true; return ce; }
                ce.FileSize = fi.Length;
                ce.LastWriteTimeUtc = fi.LastWriteTimeUtc;
                // The whole file is read into memory as one string and handed to the same
                // ParseJson used by the URL path.
                string json = File.ReadAllText(filePath);
                double geoScale = LoaderUtils.GetGeoScale(data);
                ParseJson(doc, json, geoScale, data, ref ce);
                ce.GeoScale = geoScale;
                ce.LoadError = false;
                return ce;
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("FormaRoadDataLoader: Failed to load " + filePath + ": " + ex.Message);
                ce.LoadError = true;
                ce.Draws.Clear();
                ce.Outline = LoaderUtils.CreateInvalidOutline();
                FormaModelSpaceCacheHelper.Clear( doc, filePath);
                return ce;
            }
        }

        /// <summary>
        /// Draws are appended to ce.Draws and every emitted vertex grows the local outline, which
        /// is stored on ce only at the end. If any step throws, the caller's catch block resets
        /// draws and outline.
        /// </summary>
        private void ParseJson(Document doc, string json, double geoScale, ExternalDataType data, ref CacheEntry ce)
        {
            // Empty content returns before ce.Outline is assigned, so the entry keeps whatever
            // outline it had. The calling loaders still go on to set LoadError to false.
            if (string.IsNullOrEmpty(json))
            {
                FormaModelSpaceCacheHelper.Clear( doc, ce.DataSource);
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("no content in road json .");
                return;
            }

            // Example: geoScale 0 with RoadWidth "8" gives effectiveScale of about 3.28084, so
            // halfWidthFeet is about 8 * 3.28084 / 2, or roughly 13.12 feet.
            double effectiveScale = geoScale > 0.0 ? geoScale : s_metersToFeet;
            // 道路宽度以数据属性 RoadWidth 中配置的宽度为准（米），并按缩放比例转换后取半宽。
            double halfWidthFeet = (GetRoadWidthMeters(data) * effectiveScale) / 2.0;
            // The outline starts invalid and is expanded point by point by the mesh and line
            // builders below.
            Outline outline = LoaderUtils.CreateInvalidOutline();

            // Centerlines are built in document coordinates (scaled, then transformed), so all
            // width, merging and tolerance values below are in feet.
            List<Road> items = DeserializeRoads(json);
            RoadCenterlines roadPolylines = ExtractCenterlines(doc, items, effectiveScale, data, ce);
            // Merging runs before splitting, so a loop formed only after chaining pieces together
            // is still detected by the self-intersection split.
            roadPolylines = ChainNearbyPolylines(roadPolylines, halfWidthFeet);
            roadPolylines = SplitSelfIntersectingCenterlines(
                roadPolylines,
                GetRoadSelfIntersectionTolerance(doc));

            // The result is indexed per road in the same order as roadPolylines.
            // AppendCenterlineDraw later relies on that index alignment.
            List<List<List<XYZ>>> outerPerRoad = Build2dRoadRegions(roadPolylines, halfWidthFeet);

            MaybeDumpPolygons(data, halfWidthFeet, roadPolylines, outerPerRoad);

            // regionStarts gets one entry per road plus a final end marker, so the loops belonging
            // to road i are those from regionStarts[i] up to regionStarts[i+1].
            BuildClosedRoadLoops(doc, outerPerRoad, out List<IList<UV>> loops, out List<int> regionStarts);
            FormaRoadRegions roadRegions = BuildRoadRegions(loops, regionStarts);

            var uiProvider = doc.Application?.GetInternalExtendedApiService<IFormaConnectedUIProvider>();
            // Terrain comes from the provider's cache only; with no provider or no cached terrain
            // an empty list is used and the clamp step decides what to emit.
            IList<ScenarioRepresentation> terrainScenarios = uiProvider?.GetCachedScenarioModelRepresentationsByType(
                doc, SupportedDataType.Terrain) ?? new List<ScenarioRepresentation>();

            // The terrain choice is based on the 2D road loops, so only terrain relevant to the
            // road footprint needs to be passed to the clamp.
            List<FormaTriangleMesh> terrains = LoaderUtils.PickBestFormaTerrainsForPolylines(doc, loops, terrainScenarios);
            LogTerrainStats(terrains);

            // It stays null when there are no regions, which makes AppendCenterlineDraw return
            // without drawing any centerlines.
            IList<FormaTriangleMesh> clampedRoadMeshes = null;
            if (roadRegions != null)
            {
                clampedRoadMeshes = ClampAndAppendDraw(doc, data, ce, roadRegions, terrains, outline);
            }

            AppendCenterlineDraw(doc, data, ce, roadPolylines, clampedRoadMeshes, outline);

            // Assigned last so the stored outline covers both the road surface triangles and the
            // centerline segments.
            ce.Outline = outline;
        }

        /// <summary>
        /// A JSON literal null deserializes to null and is replaced by an empty list, so callers
        /// never receive null. An empty list is only logged, not treated as an error.
        /// </summary>
        private static List<Road> DeserializeRoads(string json)
        {
            List<Road> items = JsonSerializer.Deserialize<List<Road>>(json) ?? new List<Road>();
            if (items.Count == 0)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("no road centerline inside the json file.");
            }
            return items;
        }

        private static void LogTerrainStats(List<FormaTriangleMesh> terrains)
        {
            int totalVerts = 0;
            int totalTris = 0;
            foreach (FormaTriangleMesh t in terrains)
            {
                totalVerts += t.GetPoints().Count;
                // GetTriangles returns a flat index list with three entries per triangle, so
                // dividing its length by three gives the triangle count.
                totalTris += t.GetTriangles().Count / 3;
            }
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo(
                $"Road clamp: built {terrains.Count} FormaTerrain(s), {totalVerts} verts, {totalTris} tris.");
        }

        /// <summary>
        /// Two parallel lists: ClosedFlags[i] says whether Centerlines[i] is a closed ring. Every
        /// method that rebuilds this struct adds to both lists together to keep the indices
        /// aligned.
        /// </summary>
        private readonly struct RoadCenterlines
        {
            public readonly List<List<XYZ>> Centerlines;
            public readonly List<bool> ClosedFlags;

            public RoadCenterlines(List<List<XYZ>> centerlines, List<bool> closedFlags)
            {
                Centerlines = centerlines;
                ClosedFlags = closedFlags;
            }
        }

        /// <summary>
        /// Turns each road's flat coordinate list into document-space points. Roads with a missing
        /// path or with fewer than two coordinate pairs are dropped, so output indices need not
        /// match input indices.
        /// </summary>
        private static RoadCenterlines ExtractCenterlines(
            Document doc,
            List<Road> items,
            double effectiveScale,
            ExternalDataType data,
            CacheEntry ce)
        {
            List<List<XYZ>> centerlines = new List<List<XYZ>>();
            List<bool> closedFlags = new List<bool>();

            // A transform cached for this data source takes priority over the data's initial
            // transform, which lets a model that has since been moved keep its placement.
            if (!FormaModelSpaceCacheHelper.TryGetTransform(doc, ce.DataSource, out Transform tx) || tx == null)
            {
                tx = data?.GetInitialTransform();
            }

            foreach (Road item in items)
            {
                Polyline2D? pp2d = item?.Path?.Polyline;
                // Points is a flat list x0, y0, x1, y1 and so on, so fewer than four values means
                // fewer than two vertices.
                if (pp2d == null || pp2d.Points == null || pp2d.Points.Count < 4)
                {
                    continue;
                }

                var p = pp2d.Points;
                // Integer division drops a trailing unpaired value: five values give two vertices,
                // and the fifth value is ignored.
                int numVerts = p.Count / 2;
                if (numVerts < 2)
                {
                    continue;
                }

                var roadLine = new List<XYZ>(numVerts);
                for (int i = 0; i < numVerts; i++)
                {
                    // Raw coordinates are scaled into feet first and then placed by the model
                    // transform. Z is zero because height comes later from the terrain clamp.
                    XYZ rawPt = new XYZ(p[i * 2] * effectiveScale, p[i * 2 + 1] * effectiveScale, 0.0);
                    rawPt = tx.OfPoint(rawPt);
                    roadLine.Add(rawPt);
                }
                centerlines.Add(roadLine);
                closedFlags.Add(pp2d.Closed);
            }

            return new RoadCenterlines(centerlines, closedFlags);
        }

        /// <summary>
        /// RoadPolylineMerger receives every centerline with the half width and its closed flag.
        /// Its merged output replaces the input list, so the road count can shrink here.
        /// </summary>
        private static RoadCenterlines ChainNearbyPolylines(RoadCenterlines roads, double halfWidthFeet)
        {
            RoadPolylineMerger merger = new RoadPolylineMerger();
            for (int i = 0; i < roads.Centerlines.Count; i++)
            {
                merger.AddPolyline(roads.Centerlines[i], halfWidthFeet, roads.ClosedFlags[i]);
            }

            List<RoadPolylineMerger.MergedPolyline> merged = merger.Build();

            List<List<XYZ>> centerlines = new List<List<XYZ>>(merged.Count);
            List<bool> closedFlags = new List<bool>(merged.Count);
            foreach (RoadPolylineMerger.MergedPolyline item in merged)
            {
                centerlines.Add(item.Centerline);
                closedFlags.Add(item.Closed);
            }
            return new RoadCenterlines(centerlines, closedFlags);
        }

        /// <summary>
        /// Falls back to 1e-6 feet when there is no document or application, or when the
        /// application reports a non-positive tolerance.
        /// </summary>
        private static double GetRoadSelfIntersectionTolerance(Document doc)
        {
            double vertexTol = doc?.Application?.VertexTolerance ?? 0.0;
            return vertexTol > 0.0 ? vertexTol : 1e-6;
        }

        /// <summary>
        /// Processes centerlines through a queue: a polyline that splits is replaced by its two
        /// parts, which are re-queued so that further repeated vertices in either part are also
        /// split. Polylines with fewer than two points are dropped.
        /// </summary>
        private static RoadCenterlines SplitSelfIntersectingCenterlines(
            RoadCenterlines roads,
            double endpointTol)
        {
            List<List<XYZ>> centerlines = new List<List<XYZ>>();
            List<bool> closedFlags = new List<bool>();

            Queue<(List<XYZ> Centerline, bool Closed)> work =
                new Queue<(List<XYZ> Centerline, bool Closed)>();
            for (int i = 0; i < roads.Centerlines.Count; i++)
            {
                List<XYZ> cl = roads.Centerlines[i];
                bool closed = roads.ClosedFlags[i];
                if (cl == null || cl.Count < 2)
                {
                    continue;
                }
                // Each centerline is copied, so later changes to queued lists never touch the
                // caller's lists.
                work.Enqueue((new List<XYZ>(cl), closed));
            }

            int guard = 0;
            // Caps the loop so repeated splitting cannot run forever. For example, 3 centerlines
            // allow about 24 iterations; when the cap is hit, everything still queued is emitted
            // unsplit.
            int guardMax = Math.Max(16, work.Count * 8);
            while (work.Count > 0)
            {
                if (guard++ > guardMax)
                {
                    while (work.Count > 0)
                    {
                        var remaining = work.Dequeue();
                        centerlines.Add(remaining.Centerline);
                        closedFlags.Add(remaining.Closed);
                    }
                    break;
                }

                (List<XYZ> centerline, bool closed) = work.Dequeue();
                if (!TrySplitAtRepeatedVertexTouch(
                    centerline,
                    closed,
                    endpointTol,
                    out (List<XYZ> Centerline, bool Closed) part1,
                    out (List<XYZ> Centerline, bool Closed) part2))
                {
                    centerlines.Add(centerline);
                    closedFlags.Add(closed);
                    continue;
                }

                // part1 is always open and usually still splittable. part2 becomes a closed ring
                // when it has three or more points, and closed rings are never split again because
                // TrySplitAtRepeatedVertexTouch rejects them.
                work.Enqueue(part1);
                work.Enqueue(part2);
            }

            return new RoadCenterlines(centerlines, closedFlags);
        }

        /// <summary>
        /// Looks for an open polyline that comes back, within tol in XY, to an earlier vertex. The
        /// first such pair found, scanning later vertices first, is passed to
        /// TrySplitAtIntersection, and the method returns true only when both parts come out valid.
        /// </summary>
        private static bool TrySplitAtRepeatedVertexTouch(
            List<XYZ> centerline,
            bool closed,
            double endpointTol,
            out (List<XYZ> Centerline, bool Closed) part1,
            out (List<XYZ> Centerline, bool Closed) part2)
        {
            part1 = (null, false);
            part2 = (null, false);

            // Closed rings are skipped, and so are polylines with fewer than three points, which
            // cannot revisit a vertex.
            if (closed || centerline == null || centerline.Count < 3)
            {
                return false;
            }

            double tol = endpointTol;
            double tol2 = tol * tol;
            int lastIdx = centerline.Count - 1;

            for (int k = 3; k < centerline.Count; k++)
            {
                XYZ revisit = centerline[k];
                // Requiring j <= k - 3 keeps at least two vertices between the pair, so
                // neighbouring vertices, or a vertex one step apart, never count as a revisit.
                for (int j = 0; j <= k - 3; j++)
                {
                    // A polyline whose last point returns to its first point is a closed-shaped
                    // loop rather than a mid-line touch, so that pair is not split.
                    if (j == 0 && k == lastIdx)
                    {
                        continue;
                    }
                    if (Dist2DSq(centerline[j], revisit) > tol2)
                    {
                        continue;
                    }

                    // Example: points A,B,C,D,B2,E with B2 on top of B gives j=1 and k=4, so
                    // segA=0 and segB=3. The split then yields A,B2,E and a ring B2,B,C,D that is
                    // closed back to B2.
                    int segA = (j > 0) ? (j - 1) : 0;
                    int segB = k - 1;
                    // If this pair yields an unusable part, the search goes on to other pairs
                    // instead of giving up.
                    if (TrySplitAtIntersection(
                        centerline,
                        closed: false,
                        segA,
                        segB,
                        revisit,
                        tol,
                        out part1,
                        out part2))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Squared distance in the XY plane only; Z is ignored, so points stacked vertically count
        /// as coincident. Callers compare it against a squared tolerance.
        /// </summary>
        private static double Dist2DSq(XYZ a, XYZ b)
        {
            double dx = a.X - b.X;
            double dy = a.Y - b.Y;
            return dx * dx + dy * dy;
        }

        /// <summary>
        /// Splits at point p, which replaces segment segA's end and segment segB's start. For an
        /// open line, part1 is the line with the loop cut out and part2 is the cut-out loop. For a
        /// closed ring, both parts are rings. Returns true only when both parts were produced.
        /// </summary>
        private static bool TrySplitAtIntersection(
            List<XYZ> centerline,
            bool closed,
            int segA,
            int segB,
            XYZ p,
            double endpointTol,
            out (List<XYZ> Centerline, bool Closed) part1,
            out (List<XYZ> Centerline, bool Closed) part2)
        {
            part1 = (null, false);
            part2 = (null, false);

            int n = centerline.Count;
            // segA must come strictly before segB; otherwise there is no span between them to cut
            // out.
            if (n < 2 || segA < 0 || segB < 0 || segA >= segB)
            {
                return false;
            }

            if (!closed)
            {
                // part1 keeps vertices 0..segA, then p, then vertices segB+1..end, skipping the
                // looped span. It must keep at least two points after deduplication.
                var p1 = new List<XYZ>(n + 2);
                for (int i = 0; i <= segA; i++)
                {
                    p1.Add(centerline[i]);
                }

                p1.Add(p);
                for (int i = segB + 1; i < n; i++)
                {
                    p1.Add(centerline[i]);
                }

                p1 = RemoveConsecutiveDuplicatePoints(p1);
                if (p1.Count >= 2)
                {
                    part1 = (p1, false);
                }

                // part2 is p followed by vertices segA+1..segB. With three or more distinct points
                // it is closed and flagged closed; with exactly two it stays an open segment.
                var p2 = new List<XYZ>(segB - segA + 1) { p };
                for (int i = segA + 1; i <= segB; i++)
                {
                    p2.Add(centerline[i]);
                }

                p2 = RemoveConsecutiveDuplicatePoints(p2);
                if (p2.Count >= 3)
                {
                    EnsureClosedPolyline(p2, endpointTol);
                    part2 = (p2, true);
                }
                else if (p2.Count >= 2)
                {
                    part2 = (p2, false);
                }
            }
            else
            {
                // 闭合环在端点 p 处交叉，沿环拆成两个独立闭合环。
                var ring1 = new List<XYZ>(segB - segA + 2) { p };
                // ring1 walks the span between the two segments and ring2 wraps from segB+1 past
                // the end back to segA, so together they cover every original vertex once, plus p
                // in each.
                for (int i = segA + 1; i <= segB; i++)
                {
                    ring1.Add(centerline[i]);
                }
                ring1 = RemoveConsecutiveDuplicatePoints(ring1);
                if (ring1.Count >= 3)
                {
                    EnsureClosedPolyline(ring1, endpointTol);
                    part1 = (ring1, true);
                }

                // Each ring needs at least three distinct points before it is closed; a shorter
                // ring leaves its part null and the method returns false.
                var ring2 = new List<XYZ>(n - (segB - segA) + 1) { p };
                for (int i = segB + 1; i < n; i++)
                {
                    ring2.Add(centerline[i]);
                }
                for (int i = 0; i <= segA; i++)
                {
                    ring2.Add(centerline[i]);
                }
                ring2 = RemoveConsecutiveDuplicatePoints(ring2);
                if (ring2.Count >= 3)
                {
                    EnsureClosedPolyline(ring2, endpointTol);
                    part2 = (ring2, true);
                }
            }

            // A split where either part vanished is reported as no split, so the caller keeps the
            // original polyline whole.
            return part1.Centerline != null && part2.Centerline != null;
        }

        /// <summary>
        /// Appends a copy of the first point only when the ends are more than endpointTol apart in
        /// XY, so a polyline that is already closed is not given a duplicate closing vertex.
        /// </summary>
        private static void EnsureClosedPolyline(List<XYZ> points, double endpointTol)
        {
            if (points == null || points.Count < 2)
            {
                return;
            }

            XYZ a = points[0];
            XYZ b = points[points.Count - 1];
            if (Dist2DSq(a, b) > endpointTol * endpointTol)
            {
                points.Add(new XYZ(a.X, a.Y, a.Z));
            }
        }

        /// <summary>
        /// Returns a new list, except when there are zero or one points, where the input list
        /// itself is returned. The 1e-16 squared threshold means points closer than 1e-8 feet in XY
        /// are treated as the same point.
        /// </summary>
        private static List<XYZ> RemoveConsecutiveDuplicatePoints(List<XYZ> points)
        {
            if (points == null || points.Count <= 1)
            {
                return points;
            }

            var cleaned = new List<XYZ>(points.Count) { points[0] };
            for (int i = 1; i < points.Count; i++)
            {
                // Each point is compared with the last kept point, not with its raw predecessor,
                // so a run of near-identical points collapses to its first point.
                if (Dist2DSq(points[i], cleaned[cleaned.Count - 1]) > 1e-16)
                {
                    cleaned.Add(points[i]);
                }
            }
            return cleaned;
        }

        // 对产生自相交 outline 的道路逐步缩小半宽再重试（最多 4 轮），得到不自相交的近似宽度结果。
        private static List<List<List<XYZ>>> Build2dRoadRegions(RoadCenterlines roads, double halfWidthFeet)
        {
            // d holds one half width per road. All roads start at the configured half width and
            // are narrowed individually.
            int n = roads.Centerlines.Count;
            List<double> d = new List<double>(n);
            for (int i = 0; i < n; i++)
            {
                d.Add(halfWidthFeet);
            }

            List<List<List<XYZ>>> outerPerRoad = new List<List<List<XYZ>>>();
            // Example: half width 10 with cleanup on every pass builds with 10, 8, 6.4 and 5.12.
            // The result built with 5.12 is returned, because the shrink to 4.096 after the last
            // pass is never built. The 35% floor (3.5) is not reached within these passes.
            for (int pass = 0; pass < 4; pass++)
            {
                RoadWidthPolygonBuilder builder = new RoadWidthPolygonBuilder();
                for (int i = 0; i < n; i++)
                {
                    builder.AddPolyline(roads.Centerlines[i], d[i], roads.ClosedFlags[i]);
                }

                RoadWidthPolygonBuilder.RoadPolygonBuildResult result = builder.Build();
                // Each pass rebuilds every road, and only the last build's regions are kept.
                outerPerRoad = result.PerRoadRegion;

                bool anyShrunk = false;
                // The bound on the cleanup-flag count keeps a shorter flags list from being
                // indexed past its end.
                for (int i = 0; i < n && i < result.HadSelfIntersectionCleanup.Count; i++)
                {
                    if (!result.HadSelfIntersectionCleanup[i])
                    {
                        continue;
                    }
                    // The floor is relative to the original half width, so a road never narrows
                    // below 35% of the configured width.
                    double minHalf = halfWidthFeet * 0.35;
                    double newHalf = Math.Max(minHalf, d[i] * 0.8);
                    // A shrink counts only if it actually lowers the width. Once a road sits at
                    // the floor it stops causing extra passes.
                    if (newHalf + 1e-9 < d[i])
                    {
                        d[i] = newHalf;
                        anyShrunk = true;
                    }
                }

                // When no road changed width, another build would give the same result, so the
                // loop ends early.
                if (!anyShrunk)
                {
                    break;
                }
            }

            return outerPerRoad;
        }

        // 把"逐条道路 × 逐区域"的 2D 区域嵌套列表压平为扁平列表，
        // 并通过 regionStarts 记录每个 road 的 [start, end) 边界下标。
        private static void FlattenRegionsToLoops(
            List<List<List<XYZ>>> regions,
            out List<IList<UV>> loops,
            out List<int> regionStarts)
        {
            loops = new List<IList<UV>>();
            regionStarts = new List<int>();

            foreach (var roadRegions in regions)
            {
                // The start index is recorded even for roads with no regions. Example: roads with
                // 2, 0 and 1 regions give regionStarts 0, 2, 2, 3.
                regionStarts.Add(loops.Count);
                if (roadRegions.Count == 0)
                {
                    continue;
                }
                foreach (var pts3d in roadRegions)
                {
                    var pts2d = new List<UV>(pts3d.Count);
                    foreach (var p in pts3d)
                    {
                        // Z is dropped here; terrain selection and clamping work on the XY
                        // footprint.
                        pts2d.Add(new UV(p.X, p.Y));
                    }
                    loops.Add(pts2d);
                }
            }
            // The trailing entry is the end marker for the last road, so regionStarts.Count is
            // always the road count plus one.
            regionStarts.Add(loops.Count);
        }

        // 单个 closed loop 多段线至少两个点才需要闭合。
        private static void BuildClosedRoadLoops(
            Document doc,
            List<List<List<XYZ>>> regions,
            out List<IList<UV>> loops,
            out List<int> regionStarts)
        {
            FlattenRegionsToLoops(regions, out loops, out regionStarts);
            // The loops are closed in place, and the same lists are then used both for terrain
            // selection and for FormaRoadRegions.
            CloseLoops(loops, doc.Application.VertexTolerance);
        }

        private static FormaRoadRegions BuildRoadRegions(List<IList<UV>> loops, List<int> regionStarts)
        {
            // This counts roads, including roads with no loops. Only an empty input, where
            // regionStarts holds just the end marker, returns null.
            int totalRegions = regionStarts.Count - 1;
            if (totalRegions <= 0)
            {
                return null;
            }

            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo(
                $"Road clamp: {totalRegions} road region(s) in.");

            return new FormaRoadRegions(loops, regionStarts);
        }

        /// <summary>
        /// Each loop is closed by appending a copy of its first point unless the first and last
        /// points are already within vertexEps on both axes. This per-axis check differs from the
        /// Euclidean check used by EnsureClosedPolyline.
        /// </summary>
        private static void CloseLoops(List<IList<UV>> loops, double vertexEps)
        {
            foreach (var loop in loops)
            {
                if (loop.Count < 2)
                {
                    continue;
                }
                UV first = loop[0];
                UV last = loop[loop.Count - 1];
                if (System.Math.Abs(first.U - last.U) > vertexEps
                    || System.Math.Abs(first.V - last.V) > vertexEps)
                {
                    loop.Add(new UV(first.U, first.V));
                }
            }
        }

        private static void MaybeDumpPolygons(
            ExternalDataType data,
            double halfWidthFeet,
            RoadCenterlines roads,
            List<List<List<XYZ>>> regions)
        {
            // The debug flag is checked here so the dump method, and its file writing, only runs
            // when the flag is set.
            if (Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("DumpRoadPolygonsJson"))
            {
                DumpRoadPolygonsToJson(data, halfWidthFeet, roads.Centerlines, roads.ClosedFlags, regions);
            }
        }

        /// <summary>
        /// Returns the inverse of the transform ExtractCenterlines applied, preferring a transform
        /// cached for the source over the initial one. Emitted vertices are therefore mapped back
        /// into the data's own coordinate space.
        /// </summary>
        private static Transform GetRoadInverseTransform(Document doc, ExternalDataType data, CacheEntry? ce)
        {
            if (ce == null || !FormaModelSpaceCacheHelper.TryGetTransform(doc, ce.DataSource, out Transform tx) || tx == null)
            {
                tx = data?.GetInitialTransform();
            }

            // With no transform available, identity is used, so the inverse leaves points
            // unchanged.
            Transform toDocWorld = tx ?? Transform.Identity;
            return toDocWorld.Inverse;
        }

        /// <summary>
        /// Clamps the road regions onto the terrain, turns the resulting meshes into one
        /// triangle-list draw, and returns the meshes so that AppendCenterlineDraw can clamp
        /// centerlines onto the same surfaces.
        /// </summary>
        private static IList<FormaTriangleMesh> ClampAndAppendDraw(
            Document doc,
            ExternalDataType data,
            CacheEntry ce,
            FormaRoadRegions roadRegions,
            List<FormaTriangleMesh> terrains,
            Outline outline)
        {
            // An empty or null result is still returned, which makes AppendCenterlineDraw skip the
            // centerlines as well.
            IList<FormaTriangleMesh> clampedRoadMeshes = FormaRoad.ClampRegionsToTerrain(roadRegions, terrains);
            if (clampedRoadMeshes == null || clampedRoadMeshes.Count == 0)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                    "Road clamp: ClampRegionsToTerrain returned no meshes.");
                return clampedRoadMeshes;
            }

            Transform pointTransform = GetRoadInverseTransform(doc, data, ce);

            List<XYZ> tris = new List<XYZ>();
            int roadCount = 0;
            int roadVerts = 0;
            foreach (FormaTriangleMesh m in clampedRoadMeshes)
            {
                if (m == null)
                {
                    continue;
                }

                IList<XYZ> v = m.GetPoints();
                IList<int> idx = m.GetTriangles();
                roadVerts += v.Count;
                // Stepping by three and checking i + 2 ignores a trailing incomplete triple in the
                // index list.
                for (int i = 0; i + 2 < idx.Count; i += 3)
                {
                    int a = idx[i];
                    int b = idx[i + 1];
                    int c = idx[i + 2];
                    // Triangles with any index outside the vertex list are skipped rather than
                    // failing the whole load.
                    if (a >= 0 && b >= 0 && c >= 0 && a < v.Count && b < v.Count && c < v.Count)
                    {
                        tris.Add(pointTransform.OfPoint(v[a]));
                        tris.Add(pointTransform.OfPoint(v[b]));
                        tris.Add(pointTransform.OfPoint(v[c]));
                    }
                }
                // Every non-null mesh is counted, even one that contributed no triangles.
                roadCount++;
            }

            // All road surfaces share this single fixed colour, in one draw.
            var roadColor = new Color(208, 204, 196);
            if (tris.Count > 0)
            {
                ce.Draws.Add(BuildMeshDrawFromTriangles(tris, outline, roadColor));
            }

            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo(
                $"Road clamp: rendered {tris.Count / 3} triangles from {roadCount} road mesh(es), {roadVerts} verts.");

            return clampedRoadMeshes;
        }

        /// <summary>
        /// Parses with the invariant culture and NumberStyles.Float, so "7.5" gives 7.5. A comma
        /// decimal such as "7,5", or a zero or negative value, falls back to 6 meters.
        /// </summary>
        private static double GetRoadWidthMeters(ExternalDataType data)
        {
            string? b = data?.GetProperty("RoadWidth");
            if (!string.IsNullOrEmpty(b) && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) && v > 0)
            {
                return v;
            }
            return 6.0;
        }

        /// <summary>
        /// Writes each vertex as x, y, z and then the packed colour stored as a float, four floats
        /// per vertex. Positions are narrowed from double to float. Each point also grows the
        /// shared outline.
        /// </summary>
        private static MeshDraw BuildMeshDrawFromTriangles(List<XYZ> tris, Outline outline, Color? defaultColor = null)
        {
            int vertexCount = tris.Count;
            // The buffer is sized from the list length, so tris must hold whole triangles, three
            // points each, for the TriangleList primitive.
            float[] buffer = new float[vertexCount * 4];
            Color packed = defaultColor ?? LoaderUtils.DefaultObjectColor;
            float packedColorFloat = LoaderUtils.PackColorAsFloat(packed);

            for (int i = 0; i < vertexCount; i++)
            {
                XYZ p = tris[i];
                buffer[i * 4 + 0] = (float)p.X;
                buffer[i * 4 + 1] = (float)p.Y;
                buffer[i * 4 + 2] = (float)p.Z;
                buffer[i * 4 + 3] = packedColorFloat;
                outline.AddPoint(p);
            }

            return new MeshDraw
            {
                Layout = VertexLayout.PositionColor,
                PrimType = PrimitiveType.TriangleList,
                VertexData = buffer,
                VertexCount = vertexCount,
                ThemeColors = LoaderUtils.MakeThemeColors(packed, null)
            };
        }

        /// <summary>
        /// Clamps each road centerline onto that road's clamped surface mesh and emits the results
        /// as one line-list draw with theme-dependent colours.
        /// </summary>
        private static void AppendCenterlineDraw(
            Document doc,
            ExternalDataType data,
            CacheEntry ce,
            RoadCenterlines roads,
            IList<FormaTriangleMesh> perRoadMeshes,
            Outline outline)
        {
            // 去噪逻辑依赖裁剪后的 terrain 平面；若未生成裁剪结果（例如无重叠地形），
            // 不退回原始 centerline，避免 polyline 与道路面脱离导致视觉对不齐。
            if (perRoadMeshes == null || perRoadMeshes.Count == 0)
            {
                return;
            }

            // 按下标对齐原始 polyline 与裁剪结果：perRoadMeshes[i] 是 centerlines[i] 的裁剪 mesh。
            List<FormaRoadPolylineClampGroup> groups = new List<FormaRoadPolylineClampGroup>();
            int totalRoads = roads.Centerlines.Count;
            int totalMeshes = perRoadMeshes.Count;
            // The pairing is by index, so if the counts differ no road can be matched reliably and
            // no centerlines are drawn.
            if (totalRoads != totalMeshes)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                    $"Road centerline: road count {totalRoads} != clamped mesh count {totalMeshes}.");
                return;
            }

            // A null mesh or a short centerline skips only that road; the other roads still get
            // lines.
            for (int i = 0; i < totalRoads; i++)
            {
                FormaTriangleMesh mesh = perRoadMeshes[i];
                if (mesh == null)
                {
                    continue;
                }
                List<XYZ> cl = roads.Centerlines[i];
                if (cl == null || cl.Count < 2)
                {
                    continue;
                }
                List<UV> uv = new List<UV>(cl.Count);
                foreach (XYZ p in cl)
                {
                    uv.Add(new UV(p.X, p.Y));
                }

                // Each group holds one polyline together with the single mesh it is clamped
                // against.
                List<IList<UV>> polylineGroups = new List<IList<UV>> { uv };
                groups.Add(new FormaRoadPolylineClampGroup(polylineGroups, mesh));
            }

            if (groups.Count == 0)
            {
                return;
            }

            // The returned point groups are in document space, like the meshes, so the same
            // inverse transform used for the surfaces is applied below.
            IList<IList<XYZ>> groupedLinePts = FormaRoad.ClampPolylinesToClampedMeshes(groups);
            if (groupedLinePts == null || groupedLinePts.Count == 0)
            {
                return;
            }

            Transform pointTransform = GetRoadInverseTransform(doc, data, ce);

            MeshDraw line = BuildLineDrawFromPairs(
                groupedLinePts,
                outline,
                pointTransform,
                LoaderUtils.MakeThemeColors(
                    LoaderUtils.RoadCenterlineColorLightBackground,
                    LoaderUtils.RoadCenterlineColorDarkBackground));
            if (line == null)
            {
                return;
            }

            ce.Draws.Add(line);
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo(
                $"Road centerline: rendered {line.VertexCount / 2} line segments.");
        }

        /// <summary>
        /// Concatenates all non-null groups into one line-list buffer. A line list draws each
        /// consecutive pair of written vertices as one segment, so the log in AppendCenterlineDraw
        /// reports VertexCount / 2 segments.
        /// </summary>
        private static MeshDraw? BuildLineDrawFromPairs(
            IList<IList<XYZ>> groupedLinePts,
            Outline outline,
            Transform? pointTransform = null,
            Color[]? themeColors = null)
        {
            int totalPoints = 0;
            foreach (IList<XYZ>? group in groupedLinePts)
            {
                if (group != null)
                {
                    totalPoints += group.Count;
                }
            }

            // Fewer than two points cannot form a single segment, so no draw is produced.
            if (totalPoints < 2)
            {
                return null;
            }

            float[] buffer = new float[totalPoints * 4];
            Color[] themePalette = themeColors ?? LoaderUtils.MakeThemeColors(null, null);
            // One colour is picked from the theme palette and baked into every vertex, while the
            // full palette is also stored on the draw as ThemeColors.
            float packedColorFloat = LoaderUtils.PackColorAsFloat(LoaderUtils.PickColorForBackground(themePalette));

            int writeIndex = 0;
            foreach (IList<XYZ>? group in groupedLinePts)
            {
                if (group == null)
                {
                    continue;
                }

                foreach (XYZ pp in group)
                {
                    // Without a transform the points are written as given.
                    XYZ pt = (pointTransform != null) ? pointTransform.OfPoint(pp) : pp;
                    buffer[writeIndex * 4 + 0] = (float)pt.X;
                    buffer[writeIndex * 4 + 1] = (float)pt.Y;
                    buffer[writeIndex * 4 + 2] = (float)pt.Z;
                    buffer[writeIndex * 4 + 3] = packedColorFloat;
                    outline.AddPoint(pt);
                    writeIndex++;
                }
            }

            return new MeshDraw
            {
                Layout = VertexLayout.PositionColor,
                PrimType = PrimitiveType.LineList,
                VertexData = buffer,
                VertexCount = totalPoints,
                ThemeColors = themePalette
            };
        }

        /// <summary>
        /// Used only by the debug dump. Stepping the hue by 137.508 degrees keeps consecutive roads
        /// visually distinct: index 1 gives hue 137.508 and index 2 gives 275.016. The added 360
        /// keeps negative indices in range.
        /// </summary>
        private static Color ColorForIndex(int idx)
        {
            // 黄金角（137.508°）步进，使相邻索引在 HSV 空间上分散开，区分度高。
            double hue = ((idx * 137.508) % 360.0 + 360.0) % 360.0;
            return HsvToColor(hue, 0.65, 0.85);
        }

        /// <summary>
        /// Standard HSV to RGB conversion with h in degrees. Example: h=137.508, s=0.65, v=0.85
        /// gives c=0.5525, x≈0.1612, m=0.2975, so the colour is about (76, 217, 117).
        /// </summary>
        private static Color HsvToColor(double h, double s, double v)
        {
            double c = v * s;
            double x = c * (1.0 - System.Math.Abs((h / 60.0) % 2.0 - 1.0));
            double m = v - c;

            double r1, g1, b1;
            if (h < 60) { r1 = c; g1 = x; b1 = 0; }
            else if (h < 120) { r1 = x; g1 = c; b1 = 0; }
            else if (h < 180) { r1 = 0; g1 = c; b1 = x; }
            else if (h < 240) { r1 = 0; g1 = x; b1 = c; }
            else if (h < 300) { r1 = x; g1 = 0; b1 = c; }
            else { r1 = c; g1 = 0; b1 = x; }

            // Clamping before rounding keeps floating-point drift from wrapping around when the
            // value is cast to byte.
            byte r = (byte)System.Math.Round(System.Math.Clamp((r1 + m) * 255.0, 0.0, 255.0));
            byte g = (byte)System.Math.Round(System.Math.Clamp((g1 + m) * 255.0, 0.0, 255.0));
            byte b = (byte)System.Math.Round(System.Math.Clamp((b1 + m) * 255.0, 0.0, 255.0));
            return new Color(r, g, b);
        }

        // 调试 dump：当 debug flag "DumpRoadPolygonsJson" 处于开启状态时，把每条 road 的
        // 中心线与外缘多边形写到临时目录的 JSON 文件，
        // 形式：{ "taskTimeUtc": "...", "dataSource": "...", "displayName": "...", "halfWidthFeet": ..., "polygons": [{ "index", "color": "#RRGGBB", "isClosedCenterline", "centerline", "regions" }, ...] }
        // 关闭 flag 时本方法不会被调用，不会产生任何写盘副作用。
        private static void DumpRoadPolygonsToJson(
            ExternalDataType data,
            double halfWidthFeet,
            List<List<XYZ>> centerlines,
            List<bool> closedFlags,
            List<List<List<XYZ>>> regions)
        {
            string path = null;
            try
            {
                string dir = Path.Combine(Path.GetTempPath(), "forma-road-polygons");
                Directory.CreateDirectory(dir);
                // The UTC timestamp with milliseconds in the file name keeps repeated dumps from
                // overwriting each other.
                path = Path.Combine(dir, $"polygons-{DateTime.UtcNow:yyyyMMdd-HHmmss-fff}.json");
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo(
                    $"DumpRoadPolygonsJson: writing -> {path}");

                var polys = new List<object>(regions.Count);
                for (int i = 0; i < regions.Count; i++)
                {
                    List<List<XYZ>> roadRegions = regions[i];
                    if (roadRegions.Count == 0)
                    {
                        continue;
                    }
                    Color color = ColorForIndex(i);
                    // The hex string is written in the #RRGGBB form described above.
                    string hex = $"#{color.Red:X2}{color.Green:X2}{color.Blue:X2}";
                    polys.Add(new
                    {
                        index = i,
                        color = hex,
                        isClosedCenterline = (i < closedFlags.Count && closedFlags[i]),
                        centerline = (i < centerlines.Count)
                            ? centerlines[i].Select(p => new[] { p.X, p.Y, p.Z }).ToArray()
                            : Array.Empty<double[]>(),
                        regions = roadRegions
                            .Select(loop => loop.Select(p => new[] { p.X, p.Y, p.Z }).ToArray())
                            .ToArray(),
                    });
                }

                var payload = new
                {
                    taskTimeUtc = DateTime.UtcNow.ToString("o"),
                    dataSource = data?.DataSource ?? string.Empty,
                    displayName = data?.DisplayName ?? string.Empty,
                    halfWidthFeet,
                    polygons = polys,
                };

                string json = JsonSerializer.Serialize(payload, new JsonSerializerOptions
                {
                    WriteIndented = false,
                });
                File.WriteAllText(path, json);
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo(
                    $"DumpRoadPolygonsJson: wrote {polys.Count} polygons ({new FileInfo(path).Length} bytes)");
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(
                    $"DumpRoadPolygonsJson failed at {path ?? "<path-not-set>"}: {ex.Message}");
            }
        }
    }
}
