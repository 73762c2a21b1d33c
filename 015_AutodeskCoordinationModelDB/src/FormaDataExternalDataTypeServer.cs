/*
 * Links a Forma data source (a local file or a network URL) into a Revit document as external
 * data, draws its meshes through DirectContext3D, and answers picking, hover, selection and
 * sketch-selection queries against them. Pluggable loaders are discovered by reflection. The first
 * loader that accepts a source turns it into a CacheEntry, which is kept in a static dictionary
 * keyed by the source string. Draw, GetStatus, GetOutline and the pick and selection methods all
 * go through EnsureCached, which builds that entry on first use and rebuilds it when the file
 * changes or the geo scale changes. Draw also records the camera and clip rectangle for each view
 * in the entry's DrawingInfo. The screen-space pick methods read that record back, so they return
 * nothing for a view until it has been drawn at least once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.DirectContext3D;
using Autodesk.Revit.DB.ExternalData;
using Autodesk.Revit.DB.ExternalService;
using static Autodesk.Revit.DB.ExternalService.ExternalServices;
using Autodesk.Revit.DB.SharpGLTFWrapper;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.FCC.FormaData;
using Autodesk.Revit.FCC.SketchSelection;
using CoordinationModelDB.Utilities;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// The server is registered with the external data type service under Id, and
    /// GetExternalDataTypeServer retrieves it from there. The cache and the loader set are static,
    /// so every instance of this class sees the same loaded entries.
    /// </summary>
    public class FormaDataExternalDataTypeServer : IExternalDataTypeServer
    {
        /// <summary>
        /// Held by EnsureCached so that looking up, validating and rebuilding an entry happen as
        /// one step.
        /// </summary>
        private readonly object _cacheLock = new object();

        /// <summary>
        /// Returned by GetServerId and stamped into every ExternalDataType built from a file path,
        /// which ties those types to this server.
        /// </summary>
        public static readonly Guid Id = new Guid("AA7D64A4-2C60-4F24-B7D3-5E4A9A1F3A10");
        /// <summary>
        /// Keyed by ExternalDataType.DataSource with case-insensitive ordinal comparison, so two
        /// paths that differ only in letter case share one entry. The dictionary can hold failed
        /// entries whose LoadError is set, not just successful ones.
        /// </summary>
        private static readonly Dictionary<string, CacheEntry> _cache = new Dictionary<string, CacheEntry>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Filled lazily by EnsureLoadersRegistered and shared by all instances. Its lock object is
        /// the set itself.
        /// </summary>
        private readonly static ISet<IFormaDataLoader> _loaders = new HashSet<IFormaDataLoader>();
        /// <summary>
        /// Overwritten by SelectDataLoader every time BuildCache runs, so it only reflects the
        /// source that was loaded most recently.
        /// </summary>
        private IFormaDataLoader _currentLoader;

        /// <summary>
        /// The KeyName values here must match the keys written into the property dictionary by
        /// GetNewExternalDataType(doc, filePath, ...).
        /// </summary>
        private static readonly IList<ExternalDataPropertyInfo> s_properties = new List<ExternalDataPropertyInfo>
        {
            new ExternalDataPropertyInfo { KeyName = "ModelName", DisplayName = "Model" },
            new ExternalDataPropertyInfo { KeyName = "Path", DisplayName = "Path" },
            new ExternalDataPropertyInfo { KeyName = "PathType", DisplayName = "Path Type" },
            new ExternalDataPropertyInfo { KeyName = "Size", DisplayName = "Size" },
            new ExternalDataPropertyInfo { KeyName = "Count", DisplayName = "Count" }
        };

        /// <summary>
        /// Scans this assembly for concrete classes that implement IFormaDataLoader and creates one
        /// instance of each through its parameterless constructor. A type that cannot be created
        /// this way is logged and skipped.
        /// </summary>
        private static void EnsureLoadersRegistered()
        {
            lock (_loaders)
            {
                // Registration happens once. However, if no loader could be created, the set stays
                // empty, and the whole assembly is scanned again on the next call.
                if (_loaders.Any())
                {
                    return;
                }

                var assembly = typeof(FormaDataExternalDataTypeServer).Assembly;

                var loaderTypes = assembly
                    .GetTypes()
                    .Where(t => typeof(IFormaDataLoader).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract);

                foreach (var type in loaderTypes)
                {
                    try
                    {
                        // Activator.CreateInstance throws for a type without a public
                        // parameterless constructor or whose constructor fails, and control then
                        // passes to the catch below.
                        if (Activator.CreateInstance(type) is IFormaDataLoader loader &&
                            !_loaders.Contains(loader))
                        {
                            _loaders.Add(loader);
                        }
                    }
                    catch (Exception ex)
                    {
                        Application.PostInHouseDbgWarn($"{nameof(FormaDataExternalDataTypeServer)}: Failed to register loader {type.Name}: {ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the service is not a MultiServerService, when no server is registered
        /// under Id, or when the registered server is of a different type.
        /// </summary>
        public static FormaDataExternalDataTypeServer GetExternalDataTypeServer()
        {
            var service = ExternalServiceRegistry.GetService(BuiltInExternalServices.ExternalDataTypeService) as MultiServerService;
            return service?.GetServer(Id) as FormaDataExternalDataTypeServer;
        }

        /// <summary>
        /// Rebuilds an external data type from saved view data. It returns null when viewData is
        /// null, when its DataSource is empty, or when this server is not registered.
        /// </summary>
        public static ExternalDataType CreateExternalDataInstanceFromDataSource(Document doc, Guid serverId, ViewData viewData)
        {
            ExternalDataType ret = null;
            if (viewData != null && !string.IsNullOrEmpty(viewData.DataSource))
            {
                // Positioning is stored as an int, so it is compared against the enum value cast
                // to int.
                Transform initialTrf = (viewData.Positioning == (int)CoordinationModelPositioning.ProjectLocation) ? GetProjectPositionTransform(doc) : Transform.Identity;
                CoordinationModelLinkOptions options = new CoordinationModelLinkOptions();
                // The transform is already resolved at this point. Because a non-null initialTrf
                // overrides the positioning choice inside GetNewExternalDataType, setting Origin
                // here only avoids computing it a second time.
                options.Positioning = CoordinationModelPositioning.Origin;
                ret = GetExternalDataTypeServer()?.GetNewExternalDataType(doc, viewData.DataSource, options, initialTrf);
            }
            return ret;
        }

        public string GetTopicId() => "ID_COORDINATION_MODEL";
        public Guid GetServerId() => Id;
        public ExternalServiceId GetServiceId() => BuiltInExternalServices.ExternalDataTypeService;

        public string GetVendorId() => "Autodesk";
        public string GetName() => "Forma Data ExternalDataType Server";
        public string GetDescription() => "Forma terrain, roads and buildings link provider (DirectContext3D)";

        public IList<ExternalDataPropertyInfo> GetTypePropertiesNames() => s_properties;

        public ExternalDataType GetNewExternalDataType(Document doc, bool isLocal, ExternalDataType curData)
        {
            var t = new ExternalDataType(Guid.Empty, Guid.Empty, new Dictionary<string, string>());
            return t;
        }

        public ExternalDataType GetNewExternalDataType(Document doc, string accountId, string projectId, string fileId, string viewName, CoordinationModelLinkOptions linkOptions, Transform initialTrf, out string exceptionMessage)
        {
            exceptionMessage = string.Empty;
            return null;
        }

        /// <summary>
        /// Resolves filePath against the document's location, then builds the property set and the
        /// initial transform. Example: a relative "sub/site.glb" gives ModelName "site.glb", Path
        /// "sub/site.glb", PathType "Relative" and DisplayName "sub/site.glb/site.glb", while
        /// DataSource is the absolute path.
        /// </summary>
        public ExternalDataType GetNewExternalDataType(Document doc, string filePath, CoordinationModelLinkOptions linkOptions, Transform initialTrf)
        {
            // A blank path yields null rather than an exception. A missing file, by contrast,
            // throws below.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return null;
            }

            string absoluteFilePath = PathUtilities.MakeAbsolutePathFromDocument(doc, filePath);
            if (!File.Exists(absoluteFilePath))
            {
                throw new FileAccessException($"File not found: {absoluteFilePath}");
            }

            // The formatted size is captured once at creation and is not refreshed when the file
            // changes later.
            string fileSize = Utilities.GetFormattedFileSize(absoluteFilePath);

            Dictionary<string, string> props = new Dictionary<string, string>
            {
                { "ModelName", Path.GetFileName(absoluteFilePath) },
                { "Path", (PathUtilities.IsPathRooted(filePath)) ? absoluteFilePath : filePath },
                { "PathType", (PathUtilities.IsPathRooted(filePath)) ? "Absolute" : "Relative" },
                { "Size", fileSize },
                { "Count", "1" }
            };

            // Each call generates a new Guid, so linking the same file twice produces two distinct
            // types that still share one cache entry through DataSource.
            ExternalDataType edt = new ExternalDataType(Guid.NewGuid(), GetServerId(), props);
            // The absolute path becomes DataSource, which is the key used by the cache and by
            // every lookup below.
            edt.DataSource = absoluteFilePath;
            edt.DisplayName = props["Path"] + "/" + props["ModelName"];
            // Precedence: a non-null initialTrf always wins. Otherwise ProjectLocation positioning
            // uses the project-position transform, and anything else uses identity.
            var initialTransform = (linkOptions.Positioning == CoordinationModelPositioning.ProjectLocation) ? GetProjectPositionTransform(doc) : Transform.Identity;
            if (initialTrf != null)
            {
                initialTransform = initialTrf;
            }
            edt.SetInitialTransform(initialTransform);

            return edt;
        }

        /// <summary>
        /// The source id is treated as a file path. Transform.Identity is non-null, so the
        /// positioning in the default options has no effect on the result.
        /// </summary>
        public ExternalDataType CreateExternalDataTypeFromSourceId(Document doc, string sourceId)
            => GetNewExternalDataType(doc, sourceId, new CoordinationModelLinkOptions(), Transform.Identity);

        /// <summary>
        /// Maps the cache state to a status. An empty source reports ExternalDataNotString, a
        /// missing local file reports ExternalDataLocationCorrupt, and a load that is absent or
        /// failed reports ExternalDataNotAvailable.
        /// </summary>
        public ExternalDataTypeStatus GetStatus(Document doc, ElementId handleTypeId, ExternalDataType edt)
        {
            if (edt == null || string.IsNullOrEmpty(edt.DataSource))
            {
                return ExternalDataTypeStatus.ExternalDataNotString;
            }

            // Network URLs skip the file-existence check. Their availability is decided entirely
            // by the loader result.
            if (!LoaderUtils.IsNetworkUrl(edt.DataSource) && !File.Exists(edt.DataSource))
            {
                return ExternalDataTypeStatus.ExternalDataLocationCorrupt;
            }

            // The return value is ignored because the cache lookup below distinguishes three
            // cases: no entry at all, an entry that failed, and an entry that loaded.
            EnsureCached(doc, edt);

            if (!_cache.TryGetValue(edt.DataSource, out CacheEntry ce))
            {
                return ExternalDataTypeStatus.ExternalDataNotAvailable;
            }
            return (ce.LoadError) ? ExternalDataTypeStatus.ExternalDataNotAvailable : ExternalDataTypeStatus.ExternalDataAvailable;
        }

        /// <summary>
        /// Drops both the model-space cache and this server's entry, so the next access to the same
        /// source loads it again from scratch.
        /// </summary>
        public void DataRemoved(Document doc, ExternalDataType data)
        {
            if (data != null && !string.IsNullOrEmpty(data.DataSource))
            {
                FormaModelSpaceCacheHelper.Clear(doc, data.DataSource);
                _cache.Remove(data.DataSource);
            }
        }

        public void DataUnloaded(Document doc, ElementId handleTypeId, ExternalDataType data)
        {
        }

        /// <summary>
        /// Clears the old state for the new source and then loads it immediately, so the next Draw
        /// finds an entry ready to use.
        /// </summary>
        public void DataReloaded(Document doc, ElementId handleTypeId, ExternalDataType curData, ExternalDataType newData)
        {
            if (newData != null && !string.IsNullOrEmpty(newData.DataSource))
            {
                FormaModelSpaceCacheHelper.Clear(doc, newData.DataSource, true);
                _cache.Remove(newData.DataSource);
                EnsureCached(doc, newData);
            }
        }

        public void UpdateOnDocumentOpened(Document doc)
        { }
        public ExternalDataType GetLatestExternalData(ElementId handleTypeId, ExternalDataType currData)
        {
            return null;
        }
        public bool UpdateToLatestExternalData(Document doc, ElementId handleTypeId, ExternalDataType data)
        {
            return false;
        }
        public void RequestUpdateToLatestExternalData(Document doc, ElementId handleTypeId, ExternalDataType data)
        {
        }

        /// <summary>
        /// Reads the "ScenarioModelType" property. Only DesignLink and Mesh types take part in
        /// picking and sketch selection.
        /// </summary>
        private static bool IsMeshBackedScenarioType(ExternalDataType data)
        {
            SupportedDataType t = ScenarioModelTypes.ToScenarioModelType(data.GetProperty("ScenarioModelType"));
            return t == SupportedDataType.DesignLink || t == SupportedDataType.Mesh;
        }

        /// <summary>
        /// Möller–Trumbore ray–triangle intersection. Returns true on a forward-hitting
        /// intersection; <paramref name="t"/> receives the ray parameter.
        /// </summary>
        private static bool TryIntersectTriangle(XYZ rayOrigin, XYZ rayDirection, XYZ v0, XYZ v1, XYZ v2, out double t, double eps = 1e-9)
        {
            t = 0.0;
            XYZ edge1 = v1 - v0;
            XYZ edge2 = v2 - v0;
            XYZ h = rayDirection.CrossProduct(edge2);
            double a = edge1.DotProduct(h);
            // A near-zero determinant means the ray is parallel to the triangle's plane. The
            // caller passes pickEps as this tolerance, so it is not a distance in pixels.
            if (a > -eps && a < eps) return false;

            // Example: ray from (0.2,0.2,1) pointing along (0,0,-1), triangle
            // (0,0,0),(1,0,0),(0,1,0). Here h=(1,0,0), a=1 and f=1.
            double f = 1.0 / a;
            XYZ s = rayOrigin - v0;
            // u is the first barycentric coordinate; in the example it is 0.2. A value outside
            // [0,1] means the ray passes outside the triangle.
            double u = s.DotProduct(h) * f;
            if (u < 0.0 || u > 1.0) return false;

            XYZ q = s.CrossProduct(edge1);
            // v is the second barycentric coordinate; in the example q=(0,1,-0.2) and v=0.2. The
            // condition u+v>1 rejects points beyond the third edge.
            double v = rayDirection.DotProduct(q) * f;
            if (v < 0.0 || u + v > 1.0) return false;

            // t is the distance along the ray, which is 1 in the example. Because the caller
            // normalizes the direction, t is measured in model units.
            t = edge2.DotProduct(q) * f;
            // A negative t means the triangle lies behind the ray origin, so it does not count as
            // a hit.
            return t >= 0.0;
        }

        /// <summary>
        /// Builds an orthographic world-space ray origin for the given screen pixel.
        /// X/Y follow view space; the origin is the eye position shifted along the camera's
        /// right and up directions by the pixel's extent-scaled offset.
        /// </summary>
        private static XYZ BuildOrthographicRayOrigin(int xPixel, int yPixel, Camera camera, Rectangle clipRect)
        {
            // A degenerate clip rectangle would cause division by zero, so the ray simply starts
            // at the eye.
            int screenWidth = clipRect.Right - clipRect.Left;
            int screenHeight = clipRect.Bottom - clipRect.Top;
            if (screenWidth == 0 || screenHeight == 0)
                return camera.EyePosition;

            // Maps the pixel to the range -1..1, with screen Y flipped. Example: Left 0, width 800
            // and xPixel 600 give xFrac 0.75 and screenX 0.5. A yPixel at Top gives screenY 1.
            double xFrac = (double)(xPixel - clipRect.Left) / screenWidth;
            double yFrac = (double)(yPixel - clipRect.Top) / screenHeight;
            double screenX = xFrac * 2.0 - 1.0;
            double screenY = 1.0 - yFrac * 2.0;

            XYZ viewDir = camera.ViewDirection.Normalize();
            XYZ upDir = camera.UpDirection.Normalize();
            // The right axis is derived as view × up. PickBox and PickPolygon derive it the same
            // way so that their projections invert this mapping.
            XYZ rightDir = viewDir.CrossProduct(upDir).Normalize();

            double horizontal = camera.HorizontalExtent / 2.0;
            double vertical = camera.VerticalExtent / 2.0;

            // Each axis is scaled by half of its extent and then shifted by the camera offset.
            // With screenX 0.5, HorizontalExtent 100 and offset 0, the origin lies 25 units to the
            // right of the eye.
            return camera.EyePosition + rightDir.Multiply(screenX * horizontal + camera.HorizontalOffset)
                                     + upDir.Multiply(screenY * vertical + camera.VerticalOffset);
        }

        /// <summary>
        /// Returns the number of floats per vertex: 4 for PositionColor (3 position floats plus 1
        /// packed color float) and 7 for PositionNormalColor. Any other layout returns 0, and
        /// callers skip that draw.
        /// </summary>
        private static int GetVertexStride(VertexLayout layout) =>
            layout switch
            {
                VertexLayout.PositionColor => 3 + ColorFloats,
                VertexLayout.PositionNormalColor => GLBFloatsPerVertex,
                _ => 0,
            };

        /// <summary>
        /// Shared precondition block for picking: resolves and caches the data, confirms the loaded
        /// snapshot is MESH-backed, and grabs the per-view draw cache to obtain a valid pick camera
        /// + clip rectangle.
        /// </summary>
        private bool TryGetPickContext(
            Document doc,
            View view,
            ExternalDataType data,
            out CacheEntry ce,
            out DrawInfo drawInfo)
        {
            ce = null;
            drawInfo = null;

            if (data == null || view == null) return false;
            if (!IsMeshBackedScenarioType(data)) return false;
            // EnsureCached may load the source at this point. The entry is only read after it has
            // reported success.
            if (!EnsureCached(doc, data)) return false;

            // When EnsureCached returns true, an entry for this key has been found or stored, so
            // indexing directly does not miss.
            ce = _cache[data.DataSource];
            if (ce.LoadError || ce.Draws.Count == 0 || ce.DrawingInfo == null) return false;

            // Holds the camera and clip rectangle recorded by the last Draw of this view. If the
            // view has not been drawn yet, the result is null and the pick returns empty.
            drawInfo = ce.DrawingInfo.GetDrawInfo(view.Id);
            return drawInfo != null && drawInfo.camera != null && drawInfo.clipRect != null;
        }

        /// <summary>
        /// Ray-picks triangles in every mesh draw's payload. Returns the single closest hit
        /// (lowest t) as a one-element list, or empty on miss.
        /// </summary>
        public IList<int> PickPoint(Document doc, View view, ExternalDataType data, ElementId instanceId, int xCoord, int yCoord, double pickEps)
        {
            // The index returned is a position in ce.Draws. Selected, Preselected and Draw use
            // that same index as the object key.
            if (!TryGetPickContext(doc, view, data, out var ce, out var drawInfo))
                return Array.Empty<int>();

            Camera camera = drawInfo.camera;
            Rectangle clipRect = drawInfo.clipRect;

            XYZ rayOrigin = BuildOrthographicRayOrigin(xCoord, yCoord, camera, clipRect);
            // Orthographic picking: every pixel's ray runs parallel to the view direction, and
            // only its origin changes.
            XYZ rayDirection = camera.ViewDirection.Normalize();

            double closestT = double.MaxValue;
            int hitMesh = -1;

            for (int drawIdx = 0; drawIdx < ce.Draws.Count; drawIdx++)
            {
                var draw = ce.Draws[drawIdx];
                // Only triangle lists are tested. Line-list draws are never hit by a point pick.
                if (draw.VertexData == null || draw.VertexCount <= 0 || draw.PrimType != PrimitiveType.TriangleList)
                    continue;

                int stride = GetVertexStride(draw.Layout);
                if (stride == 0) continue;

                var verts = draw.VertexData;

                // Vertices are read as consecutive, non-indexed triples: vertices 0-2 form the
                // first triangle and 3-5 the second. Any leftover one or two vertices are ignored.
                for (int tri = 0; tri + 2 < draw.VertexCount; tri += 3)
                {
                    // Offsets are in floats. Position is the first three floats of each vertex in
                    // both supported layouts.
                    int i0 = tri * stride, i1 = (tri + 1) * stride, i2 = (tri + 2) * stride;
                    // Stops reading the draw if the buffer is shorter than VertexCount implies,
                    // rather than indexing past its end.
                    if (i2 + 2 >= verts.Length) break;

                    var v0 = new XYZ(verts[i0], verts[i0 + 1], verts[i0 + 2]);
                    var v1 = new XYZ(verts[i1], verts[i1 + 1], verts[i1 + 2]);
                    var v2 = new XYZ(verts[i2], verts[i2 + 1], verts[i2 + 2]);

                    if (TryIntersectTriangle(rayOrigin, rayDirection, v0, v1, v2, out var t, pickEps))
                    {
                        // Only the nearest hit along the ray is kept, so a mesh hidden behind
                        // another one loses the pick.
                        if (t < closestT)
                        {
                            closestT = t;
                            hitMesh = drawIdx;
                        }
                    }
                }
            }

            return hitMesh >= 0 ? new List<int> { hitMesh } : Array.Empty<int>();
        }

        public IList<int> PickBox(Document doc, View view, ExternalDataType data, ElementId instanceId, int xCoordMin, int yCoordMin, int xCoordMax, int yCoordMax)
        {
            if (!TryGetPickContext(doc, view, data, out var ce, out var drawInfo))
                return Array.Empty<int>();

            Rectangle clipRect = drawInfo.clipRect;
            double screenWidth = clipRect.Right - clipRect.Left;
            double screenHeight = clipRect.Bottom - clipRect.Top;
            // A zero-sized rectangle would divide by zero when converting to NDC, so the pick
            // returns empty.
            if (screenWidth <= 0 || screenHeight <= 0) return Array.Empty<int>();

            // Normalized device coordinates for the pick rect's corners (Y flipped since screen-Y is down).
            double nLeft = 2.0 * (xCoordMin - clipRect.Left) / screenWidth - 1.0;
            double nRight = 2.0 * (xCoordMax - clipRect.Left) / screenWidth - 1.0;
            // Swapping makes the result independent of which way the rectangle was dragged. The Y
            // pair is ordered by Min and Max below.
            if (nLeft > nRight) { double t = nRight; nRight = nLeft; nLeft = t; }
            double nTop = 1.0 - 2.0 * (yCoordMin - clipRect.Top) / screenHeight;
            double nBottom = 1.0 - 2.0 * (yCoordMax - clipRect.Top) / screenHeight;
            double nMinY = Math.Min(nTop, nBottom);
            double nMaxY = Math.Max(nTop, nBottom);

            // Orthographic basis. X/Y have different extents and may be offset (off-center viewport) —
            // per-axis using HorizontalOffset/VerticalOffset matches BuildOrthographicRayOrigin.
            Camera camera = drawInfo.camera;
            XYZ viewDir = camera.ViewDirection.Normalize();
            XYZ upDir = camera.UpDirection.Normalize();
            XYZ rightDir = viewDir.CrossProduct(upDir).Normalize();
            double halfW = camera.HorizontalExtent / 2.0;
            double halfH = camera.VerticalExtent / 2.0;
            // A zero extent would divide by zero in the projection below.
            if (halfW <= 0 || halfH <= 0) return Array.Empty<int>();

            XYZ eye = camera.EyePosition;
            var hits = new List<int>();

            for (int drawIdx = 0; drawIdx < ce.Draws.Count; drawIdx++)
            {
                var draw = ce.Draws[drawIdx];
                // Unlike PickPoint, this does not filter on primitive type, so line-list draws can
                // be box-picked as well.
                if (draw.VertexData == null || draw.VertexCount <= 0) continue;

                int stride = GetVertexStride(draw.Layout);
                if (stride == 0) continue;

                // Mesh-level test via NDC AABB: a mesh is picked only when its projected bounds
                // lie fully inside the pick rectangle.
                double ndcMinX = double.PositiveInfinity, ndcMaxX = double.NegativeInfinity;
                double ndcMinY = double.PositiveInfinity, ndcMaxY = double.NegativeInfinity;
                // Projects each vertex into the same NDC space as the rectangle, inverting
                // BuildOrthographicRayOrigin. Example: halfW 50, HorizontalOffset 0, and a vertex
                // 25 units to the right of the eye give nx 0.5.
                for (int vi = 0; vi < draw.VertexCount; vi++)
                {
                    int idx = vi * stride;
                    if (idx + 2 >= draw.VertexData.Length) break;
                    var d = new XYZ(draw.VertexData[idx], draw.VertexData[idx + 1], draw.VertexData[idx + 2]) - eye;
                    double nx = (d.DotProduct(rightDir) - camera.HorizontalOffset) / halfW;
                    double ny = (d.DotProduct(upDir) - camera.VerticalOffset) / halfH;
                    if (nx < ndcMinX) ndcMinX = nx;
                    if (nx > ndcMaxX) ndcMaxX = nx;
                    if (ny < ndcMinY) ndcMinY = ny;
                    if (ny > ndcMaxY) ndcMaxY = ny;
                }
                // Only the draw's overall bounding box is compared, so a mesh is selected only
                // when all of its projected vertices fall inside the rectangle.
                bool fullyInside = ndcMinX >= nLeft && ndcMaxX <= nRight && ndcMinY >= nMinY && ndcMaxY <= nMaxY;
                if (fullyInside)
                {
                    hits.Add(drawIdx);
                }
            }

            return hits.Count > 0 ? hits : Array.Empty<int>();
        }

        public IList<int> PickPolygon(Document doc, View view, ExternalDataType data, ElementId instanceId, IList<UV> screenPolygonPoints, bool selectInside)
        {
            // Fewer than three points cannot enclose an area, so the pick returns empty before the
            // cache is touched.
            if (screenPolygonPoints == null || screenPolygonPoints.Count < 3)
                return Array.Empty<int>();

            if (!TryGetPickContext(doc, view, data, out var ce, out var drawInfo))
                return Array.Empty<int>();

            Rectangle clipRect = drawInfo.clipRect;
            double screenWidth = clipRect.Right - clipRect.Left;
            double screenHeight = clipRect.Bottom - clipRect.Top;
            if (screenWidth <= 0 || screenHeight <= 0) return Array.Empty<int>();

            // Polygon vertices → NDC (same convention as PickBox).
            int polyCount = screenPolygonPoints.Count;
            // Uses the same pixel-to-NDC conversion as PickBox. U is the pixel X coordinate and V
            // is the pixel Y coordinate.
            double[] polyNdcX = new double[polyCount];
            double[] polyNdcY = new double[polyCount];
            for (int i = 0; i < polyCount; i++)
            {
                polyNdcX[i] = 2.0 * (screenPolygonPoints[i].U - clipRect.Left) / screenWidth - 1.0;
                polyNdcY[i] = 1.0 - 2.0 * (screenPolygonPoints[i].V - clipRect.Top) / screenHeight;
            }

            Camera camera = drawInfo.camera;
            XYZ viewDir = camera.ViewDirection.Normalize();
            XYZ upDir = camera.UpDirection.Normalize();
            XYZ rightDir = viewDir.CrossProduct(upDir).Normalize();
            double halfW = camera.HorizontalExtent / 2.0;
            double halfH = camera.VerticalExtent / 2.0;
            if (halfW <= 0 || halfH <= 0) return Array.Empty<int>();

            XYZ eye = camera.EyePosition;
            var hits = new List<int>();

            for (int drawIdx = 0; drawIdx < ce.Draws.Count; drawIdx++)
            {
                var draw = ce.Draws[drawIdx];
                if (draw.VertexData == null || draw.VertexCount <= 0) continue;

                int stride = GetVertexStride(draw.Layout);
                if (stride == 0) continue;

                // Mesh-level NDC bbox.
                double ndcMinX = double.PositiveInfinity, ndcMaxX = double.NegativeInfinity;
                double ndcMinY = double.PositiveInfinity, ndcMaxY = double.NegativeInfinity;
                for (int vi = 0; vi < draw.VertexCount; vi++)
                {
                    int idx = vi * stride;
                    if (idx + 2 >= draw.VertexData.Length) break;
                    var d = new XYZ(draw.VertexData[idx], draw.VertexData[idx + 1], draw.VertexData[idx + 2]) - eye;
                    double nx = (d.DotProduct(rightDir) - camera.HorizontalOffset) / halfW;
                    double ny = (d.DotProduct(upDir) - camera.VerticalOffset) / halfH;
                    if (nx < ndcMinX) ndcMinX = nx;
                    if (nx > ndcMaxX) ndcMaxX = nx;
                    if (ny < ndcMinY) ndcMinY = ny;
                    if (ny > ndcMaxY) ndcMaxY = ny;
                }

                // If no vertex was read, the bounds keep their infinite starting values with min
                // greater than max. Skipping here keeps such a draw out of the polygon test.
                if (ndcMinX > ndcMaxX) continue; // no usable verts

                // The test uses the mesh's NDC bounding box, not its triangles. As a result, with
                // selectInside false, the empty corners of a large box can still overlap the
                // polygon.
                if (BoxMatchesPolygon(ndcMinX, ndcMinY, ndcMaxX, ndcMaxY, polyNdcX, polyNdcY, selectInside))
                {
                    hits.Add(drawIdx);
                }
            }

            return hits.Count > 0 ? hits : Array.Empty<int>();
        }

        /// <summary>
        /// Conservative polygon-vs-NDC-box containment test. For selectInside==true the box must
        /// be FULLY inside the polygon. For selectInside==false the box touching or overlapping
        /// the polygon counts.
        /// </summary>
        private static bool BoxMatchesPolygon(double xMin, double yMin, double xMax, double yMax, double[] polyX, double[] polyY, bool selectInside)
        {
            // The box corners are listed in order around the rectangle: bottom-left, bottom-right,
            // top-right, top-left.
            double[] bx = { xMin, xMax, xMax, xMin };
            double[] by = { yMin, yMin, yMax, yMax };

            bool anyCornerInside = false;
            bool allCornersInside = true;
            for (int i = 0; i < 4; i++)
            {
                if (PointInPolygon(bx[i], by[i], polyX, polyY)) anyCornerInside = true;
                else allCornersInside = false;
            }

            // Edge crossings are computed in both modes: they reject a box in inside mode and
            // accept one in touching mode.
            bool edgeCrossing = PolygonCrossesBox(xMin, yMin, xMax, yMax, polyX, polyY);

            if (selectInside)
            {
                // A box passes only if all four corners lie inside the polygon and no polygon edge
                // cuts through it. This rejects concave polygons whose notch enters the box
                // between its corners.
                return allCornersInside && !edgeCrossing;
            }
            else
            {
                if (anyCornerInside || edgeCrossing) return true;

                // Reverse check: polygon fully inside the box (possible when mesh NDC bbox is much
                // wider than the rect — filled cells).
                for (int i = 0; i < polyX.Length; i++)
                {
                    // Reached only when no box corner is inside and no edge crosses. In that case,
                    // any polygon vertex inside the box means the polygon lies wholly within it.
                    if (polyX[i] >= xMin && polyX[i] <= xMax && polyY[i] >= yMin && polyY[i] <= yMax)
                        return true;
                }

                return false;
            }
        }

        /// <summary>Even-odd ray cast point-in-polygon. Polygon side-agnostic.</summary>
        private static bool PointInPolygon(double x, double y, double[] polyX, double[] polyY)
        {
            bool inside = false;
            int n = polyX.Length;
            // j trails i by one position, starting at the last vertex, so the closing edge from
            // the last vertex back to the first is also tested.
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                // The half-open comparison counts an edge only when it straddles the horizontal
                // line through y. A vertex lying exactly on that line is therefore counted once,
                // not twice.
                if ((polyY[i] > y) != (polyY[j] > y))
                {
                    // This is the X coordinate where the edge meets the horizontal line. The
                    // straddle test guarantees the divisor is nonzero.
                    double xCross = (y - polyY[i]) / (polyY[j] - polyY[i]) * (polyX[j] - polyX[i]) + polyX[i];
                    // Crossings to the right of the point toggle the parity. Example: for the unit
                    // square and point (0.5,0.5), only the right edge at x=1 crosses, so the
                    // result is inside.
                    if (x < xCross) inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>True if any of the polygon's edges cross any of the box's four edges (proper intersection).</summary>
        private static bool PolygonCrossesBox(double xMin, double yMin, double xMax, double yMax, double[] polyX, double[] polyY)
        {
            int n = polyX.Length;
            // Walks every polygon edge, including the closing edge, and stops at the first one
            // that crosses a box side.
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                if (SegmentCrossesBox(polyX[j], polyY[j], polyX[i], polyY[i], xMin, yMin, xMax, yMax))
                    return true;
            }
            return false;
        }

        /// <summary>Proper segment-segment intersection against the four sides of an axis-aligned box.</summary>
        private static bool SegmentCrossesBox(double ax, double ay, double bx, double by, double xMin, double yMin, double xMax, double yMax)
        {
            // AABB reject — segment fully on one side of the box -> no crossing.
            if (Math.Max(ax, bx) < xMin || Math.Min(ax, bx) > xMax ||
                Math.Max(ay, by) < yMin || Math.Min(ay, by) > yMax)
                return false;

            // Four sides: bottom (yMin), right (xMax), top (yMax), left (xMin).
            return SegmentsIntersect(ax, ay, bx, by, xMin, yMin, xMax, yMin)
                || SegmentsIntersect(ax, ay, bx, by, xMax, yMin, xMax, yMax)
                || SegmentsIntersect(ax, ay, bx, by, xMax, yMax, xMin, yMax)
                || SegmentsIntersect(ax, ay, bx, by, xMin, yMax, xMin, yMin);
        }

        /// <summary>Strict segment-segment intersection via cross product signs. Endpoint-touching counts as no crossing (epsilon-free).</summary>
        private static bool SegmentsIntersect(double ax, double ay, double bx, double by, double cx, double cy, double dx, double dy)
        {
            // d1 and d2 tell on which side of side c→d the segment endpoints lie. d3 and d4 do the
            // same for c and d relative to the segment.
            double d1 = CrossSign(cx, cy, dx, dy, ax, ay);
            double d2 = CrossSign(cx, cy, dx, dy, bx, by);
            double d3 = CrossSign(ax, ay, bx, by, cx, cy);
            double d4 = CrossSign(ax, ay, bx, by, dx, dy);
            // Strict opposite signs are required on both pairs. Collinear, touching or
            // endpoint-on-line cases give a zero and count as no crossing.
            return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0))
                && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
        }

        /// <summary>
        /// This is the z component of (b−a) × (p−a). It is positive when p lies to the left of the
        /// directed line from a to b.
        /// </summary>
        private static double CrossSign(double ax, double ay, double bx, double by, double px, double py)
            => (bx - ax) * (py - ay) - (by - ay) * (px - ax);

        /// <summary>
        /// Pulls the already-loaded <see cref="FormaModelSpaceSnapshot"/> out of the app-scoped
        /// provider cache. A miss simply means there is nothing to select against.
        /// </summary>
        private static bool TryGetModelSpaceSnapshot(Document doc, ExternalDataType data, out FormaModelSpaceSnapshot snapshot)
        {
            // snapshot starts as Empty, so callers receive a usable value even on every early
            // false return.
            snapshot = FormaModelSpaceSnapshot.Empty;
            if (doc == null || data == null || string.IsNullOrEmpty(data.DataSource))
                return false;

            // The provider is an application-level service. Without it, sketch selection returns
            // empty.
            var provider = doc.Application?.GetInternalExtendedApiService<IFormaDataModelSpaceCacheProvider>();
            if (provider == null) return false;

            return provider.TryGetSnapshot(data.DataSource, out snapshot);
        }

        /// <summary>
        /// Sketch-curve selection: project each mesh into XY, run a closed-region containment
        /// test, and return the matching mesh indices. MESH-backed data only — for any other
        /// scenario type we return empty.
        /// </summary>
        public IList<int> SelectBySketchCurves(Document doc, ExternalDataType data, ElementId instanceId, IList<IList<XYZ>> curveLoopPoints)
        {
            // An empty sketch returns before any loading happens. Non-mesh scenario types are
            // filtered out before EnsureCached can trigger a load.
            if (curveLoopPoints == null || curveLoopPoints.Count == 0) return Array.Empty<int>();
            if (data == null || string.IsNullOrEmpty(data.DataSource)) return Array.Empty<int>();
            if (!IsMeshBackedScenarioType(data)) return Array.Empty<int>();
            // Loading is still required here, even though the meshes come from the model-space
            // snapshot and not from the draw list.
            if (!EnsureCached(doc, data)) return Array.Empty<int>();

            var ce = _cache[data.DataSource];
            if (ce.LoadError) return Array.Empty<int>();

            // Returned indices are positions in the snapshot's Meshes list. The pick methods, by
            // contrast, return positions in ce.Draws.
            if (!TryGetModelSpaceSnapshot(doc, data, out var modelSpaceSnapshot) || modelSpaceSnapshot.IsEmpty)
                return Array.Empty<int>();

            var modelSpaceMeshes = modelSpaceSnapshot.Meshes;
            if (modelSpaceMeshes.Count == 0) return Array.Empty<int>();

            return SelectMeshesBySketchCurves(doc, data, modelSpaceMeshes, curveLoopPoints);
        }

        private IList<int> SelectMeshesBySketchCurves(
            Document doc,
            ExternalDataType data,
            IReadOnlyList<MeshData> modelSpaceMeshes,
            IList<IList<XYZ>> curveLoopPoints)
        {
            // The boundary edges come from all loops together. Each edge is a four-number array
            // laid out as x0, y0, x1, y1, which is how TriangleEdgeIntersectsBoundary reads it.
            List<double[]> boundaryEdges = PlanarGeometryUtils.BuildBoundaryEdges(curveLoopPoints);
            // All sketch vertices are flattened into one list. A triangle that contains any of
            // them is treated as overlapping the region, which covers a sketch drawn entirely
            // inside one large triangle.
            List<XYZ> sketchVertices = new List<XYZ>();
            foreach (IList<XYZ> loop in curveLoopPoints)
            {
                if (loop == null) continue;
                for (int i = 0; i < loop.Count; i++) sketchVertices.Add(loop[i]);
            }
            var result = new List<int>();

            for (int i = 0; i < modelSpaceMeshes.Count; i++)
            {
                MeshData mesh = modelSpaceMeshes[i];
                // Meshes without points or triangles are skipped, and their indices never appear
                // in the result.
                if (mesh?.Points == null || mesh.Triangles == null) continue;

                if (MeshIntersectsSketchRegion(mesh, boundaryEdges, sketchVertices))
                {
                    result.Add(i);
                }
            }

            // The post-processor runs only when at least one mesh matched. It receives the
            // selected meshes, in index order, together with the data's scenario type.
            if (result.Count > 0)
            {
                var postProcessor = doc.Application.GetInternalExtendedApiService<ISketchSelectionPostProcessor>();
                if (postProcessor != null)
                {
                    var selectedMeshes = new List<MeshData>(result.Count);
                    foreach (int idx in result) selectedMeshes.Add(modelSpaceMeshes[idx]);
                    var context = new SketchSelectionContext
                    {
                        ScenarioModelType = ScenarioModelTypes.ToScenarioModelType(
                            data.GetProperty("ScenarioModelType")),
                        SelectedMeshes = selectedMeshes
                    };
                    postProcessor.ProcessSelection(curveLoopPoints, context);
                }
            }

            // Returns the shared empty array rather than an empty list when nothing matched.
            return result.Count > 0 ? result : Array.Empty<int>();
        }

        private static bool MeshIntersectsSketchRegion(MeshData mesh, List<double[]> boundaryEdges, List<XYZ> sketchVertices)
        {
            // Triangles is a flat list of vertex indices, read three at a time. Any index past the
            // point list causes that triangle to be skipped.
            for (int t = 0; t < mesh.Triangles.Count; t += 3)
            {
                int i0 = (int)mesh.Triangles[t], i1 = (int)mesh.Triangles[t + 1], i2 = (int)mesh.Triangles[t + 2];
                if (i0 >= mesh.Points.Count || i1 >= mesh.Points.Count || i2 >= mesh.Points.Count) continue;

                XYZ a = mesh.Points[i0], b = mesh.Points[i1], c = mesh.Points[i2];

                // Only X and Y are used, so the test is made in plan and ignores elevation. The
                // checks run from cheapest to costliest: a vertex inside the region, then edges
                // crossing the boundary, then a sketch vertex inside the triangle.
                if (PlanarGeometryUtils.IsPointInsideRegion(a.X, a.Y, boundaryEdges)) return true;
                if (PlanarGeometryUtils.IsPointInsideRegion(b.X, b.Y, boundaryEdges)) return true;
                if (PlanarGeometryUtils.IsPointInsideRegion(c.X, c.Y, boundaryEdges)) return true;

                if (TriangleEdgeIntersectsBoundary(a.X, a.Y, b.X, b.Y, boundaryEdges)) return true;
                if (TriangleEdgeIntersectsBoundary(b.X, b.Y, c.X, c.Y, boundaryEdges)) return true;
                if (TriangleEdgeIntersectsBoundary(c.X, c.Y, a.X, a.Y, boundaryEdges)) return true;

                // Catches a region lying wholly inside a single triangle, where neither of the two
                // earlier checks fires.
                for (int v = 0; v < sketchVertices.Count; v++)
                {
                    XYZ sv = sketchVertices[v];
                    if (PlanarGeometryUtils.IsPointInsideTriangle2D(sv, a, b, c)) return true;
                }
            }

            return false;
        }

        private static bool TriangleEdgeIntersectsBoundary(
            double ax0, double ay0, double ax1, double ay1,
            List<double[]> boundaryEdges)
        {
            for (int i = 0; i < boundaryEdges.Count; i++)
            {
                double[] e = boundaryEdges[i];
                double t, u;
                // Only the yes-or-no result is used. The intersection parameters t and u are
                // discarded.
                if (PlanarGeometryUtils.SegmentIntersection2D(ax0, ay0, ax1, ay1, e[0], e[1], e[2], e[3], out t, out u))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Direct graphics color override request. Reports whether the request carries mesh keys
        /// and a valid color; no mesh state is changed here.
        /// </summary>
        public bool OverrideGraphicsColor(
            Document doc,
            View view,
            ExternalDataType data,
            ElementId instanceId,
            IList<int> objectKeyIds,
            Color color)
        {
            // Reports success only when at least one key is given and the color is valid. No
            // stored draw state is touched.
            return objectKeyIds != null && objectKeyIds.Count > 0 && color != null && color.IsValid;
        }

        /// <summary>
        /// Restores a mesh's original graphics. Symmetric to <see cref="OverrideGraphicsColor"/>:
        /// there is nothing to undo, so it always succeeds.
        /// </summary>
        public bool ResetGraphicsColorOverride(
            Document doc,
            View view,
            ExternalDataType data,
            ElementId instanceId,
            IList<int> objectKeyIds)
        {
            return true;
        }

        /// <summary>
        /// Bulk select / deselect of indexed meshes through the cached drawing info.
        /// </summary>
        public bool Selected(
            bool selected,
            Document doc,
            ExternalDataType data,
            ElementId instanceId,
            IList<int> objectKeyIds)
        {
            // The entry is looked up directly without calling EnsureCached, so it must already
            // exist from an earlier Draw, pick or status call.
            if (data == null) return false;

            _cache.TryGetValue(data.DataSource, out var ce);
            if (ce == null) return false;
            if (ce.LoadError || ce.Draws.Count == 0 || ce.DrawingInfo == null) return false;

            // Keys are converted to ulong to match DrawingInfo's object ids. The set also removes
            // duplicate keys.
            var workingIndices = objectKeyIds.Select(id => (ulong)id).ToHashSet();

            if (!selected)
            {
                return ce.DrawingInfo.RemoveSelectedObjects(workingIndices);
            }
            else
            {
                return ce.DrawingInfo.AddSelectedObjects(workingIndices);
            }
        }

        /// <summary>
        /// Per-mesh hover for the given view through the cached drawing info.
        /// </summary>
        public bool Preselected(
            bool preselected,
            Document doc,
            View view,
            ExternalDataType data,
            ElementId instanceId,
            int objectKeyId)
        {
            if (data == null || view == null) return false;

            // Like Selected, this needs an existing entry with DrawingInfo, which only Draw
            // creates.
            _cache.TryGetValue(data.DataSource, out var ce);
            if (ce == null) return false;
            if (ce.LoadError || ce.Draws.Count == 0 || ce.DrawingInfo == null) return false;

            if (!preselected)
            {
                // Hover state is tracked per view, unlike selection, which applies across all
                // views.
                return ce.DrawingInfo.RemovePreselectedObject(view.Id, (ulong)objectKeyId);
            }
            else
            {
                return ce.DrawingInfo.AddPreselectedObject(view.Id, (ulong)objectKeyId);
            }
        }

        public bool AdjustLocalPointForMirroring(Document doc, View view, ElementId instanceId, XYZ inPoint, out XYZ adjustedPoint)
        {
            adjustedPoint = inPoint;
            return false;
        }

        public IList<ExternalDataPropertyInfo> GetAllParameters(ExternalDataType data)
        {
            return new List<ExternalDataPropertyInfo>();
        }

        public IList<ExternalDataPropertyInfo> GetObjectParameters(ExternalDataType data, int objectKey)
        {
            return new List<ExternalDataPropertyInfo>();
        }

        public string GetParameterValue(ExternalDataType data, int objectKey, string paramCategory, string paramInternalName)
        {
            return string.Empty;
        }

        public string GetExternalObjectId(ExternalDataType data, int objectKey)
        {
            return string.Empty;
        }

        public string GetExternalObjectOriginalId(ExternalDataType data, int objectKey)
        {
            return string.Empty;
        }

        public int GetObjectKey(ExternalDataType data, string originalExternalId)
        {
            return -1;
        }

        public string GetObjectCategory(ExternalDataType data, int objectKey)
        {
            return string.Empty;
        }

        private void GetInstanceVisibilityGraphicsOverrides(Document doc, View view, ElementId instanceId, out bool visible, out Color overrideColor, out int transparency)
        {
            // These defaults are what the caller receives when the id is invalid, the element is
            // missing or the view has no overrides: visible, no color, no transparency.
            visible = true;
            overrideColor = null;
            transparency = 0;

            if (doc == null || view == null || instanceId == ElementId.InvalidElementId)
            {
                return;
            }

            Element instanceElement = doc.GetElement(instanceId);
            if (instanceElement == null)
                return;

            DirectContext3DHandleOverrides overrides = view.GetDirectContext3DHandleOverrides();
            if (overrides == null)
            {
                // The document doesn't support view dependent graphics, so there's nothing else to check.
                return;
            }

            // The settings for the instance's type are applied first and supply visibility,
            // transparency and color.
            DirectContext3DHandleSettings settings = overrides.GetDirectContext3DHandleSettings(doc, instanceElement.GetTypeId());
            if (settings != null)
            {
                visible = settings.Visibility;
                // Draw divides this value by 100, so it is expected on a 0–100 scale.
                transparency = settings.GetTransparency();

                Color settingsColor = settings.GetColor();
                if ((settingsColor != null) && settingsColor.IsValid)
                {
                    overrideColor = DrawContext.ConvertColorBasedOnTheme(settingsColor);
                }
            }

            if (visible)
            {
                // Check specific instance settings (if we haven't turned off visibility based on the type settings)
                DirectContext3DHandleSettings instanceSettings = overrides.GetDirectContext3DHandleSettings(doc, instanceElement.Id);
                // Instance-level settings can only change visibility here. Their color and
                // transparency are not read.
                if (instanceSettings != null)
                {
                    visible = instanceSettings.Visibility;
                }
            }

            // Reveal mode: when the view has RevealHiddenElements on and our link is graphically
            // hidden, force visible and announce the theme-aware contrast color.
            if (!visible)
            {
                TemporaryViewModes tempViewModes = view.TemporaryViewModes;
                // Reveal mode is only checked after both the type and the instance settings have
                // hidden the link.
                if ((tempViewModes != null) && tempViewModes.RevealHiddenElements)
                {
                    visible = true;
                    overrideColor = GetRevealHiddenElementsColor(view);
                }
            }
        }

        /// <summary>
        /// Returns a contrasting color for reveal-hidden mode, theme-aware (dark background ↔ light background).
        /// </summary>
        private static Color GetRevealHiddenElementsColor(View view)
        {
            Color backgroundColor = ColorOptions.GetColorOptions().BackgroundColor;
            // The average of the three channels uses integer division. A background of (30,30,30)
            // averages to 30, which is below 128, so it counts as dark. White averages to 255, so
            // it counts as light.
            int totalLevel = (backgroundColor.Red + backgroundColor.Green + backgroundColor.Blue) / 3;
            bool darkBackground = totalLevel < BackgroundBrightnessThreshold;

            if (!darkBackground)
            {
                return new Color((byte)RevealColorLightBg_Red, (byte)RevealColorLightBg_Green, (byte)RevealColorLightBg_Blue);
            }

            return new Color((byte)RevealColorDarkBg_Red, (byte)RevealColorDarkBg_Green, (byte)RevealColorDarkBg_Blue);
        }

        // Reveal-hidden color constants
        private const int BackgroundBrightnessThreshold = 128;
        private const int RevealColorDarkBg_Red = 0;
        private const int RevealColorDarkBg_Green = 191;
        private const int RevealColorDarkBg_Blue = 255;
        private const int RevealColorLightBg_Red = 0;
        private const int RevealColorLightBg_Green = 128;
        private const int RevealColorLightBg_Blue = 255;

        // Vertex layout constants
        private const int GLBFloatsPerVertex = 7; // position(3) + normal(3) + color(1)
        private const int PositionFloats = 3;
        private const int NormalFloats = 3;
        private const int ColorFloats = 1;

        /// <summary>
        /// Copies a 7-float-per-vertex buffer into a tighter layout with only the requested parts.
        /// The source always advances 7 floats per vertex, whatever the flags. Example: with
        /// includeNormals false and includeColor true, vertex 1 takes source floats 7–9 and 13.
        /// </summary>
        private static float[] StripVertexComponents(float[] sourceData, int vertexCount, bool includeNormals, bool includeColor)
        {
            int destFloatsPerVertex = PositionFloats + (includeNormals ? NormalFloats : 0) + (includeColor ? ColorFloats : 0);
            float[] destData = new float[vertexCount * destFloatsPerVertex];

            int srcIndex = 0;
            int destIndex = 0;

            for (int i = 0; i < vertexCount; i++)
            {
                // Copy position (3 floats) = 12 bytes
                Buffer.BlockCopy(sourceData, srcIndex * sizeof(float), destData, destIndex * sizeof(float), PositionFloats * sizeof(float));
                srcIndex += PositionFloats;
                destIndex += PositionFloats;

                if (includeNormals)
                {
                    // Copy normal (3 floats) = 12 bytes
                    Buffer.BlockCopy(sourceData, srcIndex * sizeof(float), destData, destIndex * sizeof(float), NormalFloats * sizeof(float));
                    destIndex += NormalFloats;
                }
                // The source index moves past the normals even when they are not copied, which
                // keeps reading aligned to the 7-float source stride.
                srcIndex += NormalFloats;

                if (includeColor)
                {
                    // Copy color (1 float)
                    destData[destIndex++] = sourceData[srcIndex];
                }
                srcIndex += ColorFloats;
            }

            return destData;
        }

        /// <summary>
        /// The overload for 4-float position-plus-color source buffers. With includeColor false, it
        /// keeps only the three position floats.
        /// </summary>
        private static float[] StripVertexComponents(float[] sourceData, int vertexCount, bool includeColor)
        {
            int destFloatsPerVertex = PositionFloats + (includeColor ? ColorFloats : 0);
            float[] destData = new float[vertexCount * destFloatsPerVertex];

            int srcIndex = 0;
            int destIndex = 0;

            for (int i = 0; i < vertexCount; i++)
            {
                // Copy position (3 floats) = 12 bytes
                Buffer.BlockCopy(sourceData, srcIndex * sizeof(float), destData, destIndex * sizeof(float), PositionFloats * sizeof(float));
                srcIndex += PositionFloats;
                destIndex += PositionFloats;

                if (includeColor)
                {
                    // Copy color (1 float)
                    destData[destIndex++] = sourceData[srcIndex];
                }
                srcIndex += ColorFloats;
            }

            return destData;
        }

        /// <summary>
        /// Draws every cached mesh for one instance in the current DirectContext3D pass. It first
        /// resolves visibility, color and transparency, then records the camera for picking. It
        /// then bakes the chosen color into each vertex buffer, selects a vertex format, and
        /// flushes one non-indexed buffer per draw.
        /// </summary>
        public void Draw(Document doc, View view, DisplayStyle displayStyle, ExternalDataType data, ElementId instanceId)
        {
            if (data == null || string.IsNullOrEmpty(data.DataSource))
            {
                return;
            }

            // The cache is validated on every frame, so an edited local file is reloaded on the
            // next redraw.
            if (!EnsureCached(doc, data))
            {
                return;
            }

            CacheEntry ce = _cache[data.DataSource];
            if (ce.LoadError || ce.Draws.Count == 0)
            {
                return;
            }

            GetInstanceVisibilityGraphicsOverrides(doc, view, instanceId, out var visible, out var overrideColor, out var transparency);
            
            // Drawing continues when the instance is visible. It also continues when it is hidden
            // but an override color was found.
            bool useOverrideColor = (visible == false) && (overrideColor != null);
            if (!visible && !useOverrideColor)
            {
                // instance is not visible and there's no override color, nothing to draw.
                return;
            }

            Color drawContextColor = null;
            // A color from the draw context takes precedence. Otherwise the instance's override
            // color, which may be null, is used.
            if (!DrawContext.GetOverrideColor(ref drawContextColor))
            {
                // no override color, fallback to object color
                drawContextColor = overrideColor;
            }

            double drawContextTransparency = 0;
            // Converts the 0–100 value to the 0–1 scale used by the effect; 50 becomes 0.5.
            if (!DrawContext.GetOverrideTransparency(ref drawContextTransparency))
            {
                drawContextTransparency = transparency / 100.0;
            }

            bool effectiveTransparent = drawContextTransparency > 0.0;
            bool currentPassTransparent = DrawContext.IsTransparentPass();
            if (effectiveTransparent != currentPassTransparent)
            {
                // revit will call glb loader's Draw() twice if some objects are transparent, the pass
                // check ensures that the meshes are drawn once per pass.
                return;
            }

            // These display styles are treated as lit. Every other style draws unlit with a single
            // color or per-vertex colors.
            bool shadedDisplayStyle =
                displayStyle == DisplayStyle.Shading ||
                displayStyle == DisplayStyle.ShadingWithEdges ||
                displayStyle == DisplayStyle.Rendering ||
                displayStyle == DisplayStyle.FlatColors;

            // The presence of a valid override color decides the first branch of the vertex-format
            // choice below.
            bool hasValidOverrideColor = drawContextColor != null && drawContextColor.IsValid;

            // Populate drawing info
            var drawInfo = new DrawInfo()
            {
                camera = new Camera(DrawContext.GetCamera()),
                clipRect = new Rectangle(DrawContext.GetClipRectangle()),
                clipPlanes = new List<ClipPlane>(DrawContext.GetClipPlanes())
            };

            // DrawingInfo is created once per cache entry, using the id of the first instance
            // drawn. Later draws of the same source reuse it.
            if (ce.DrawingInfo == null)
            {
                ce.DrawingInfo = new ExternalDataInstanceViewDrawingInfo(instanceId);
            }

            ce.DrawingInfo.AddDrawInfo(view.Id, drawInfo);

            // The result maps draw indices, as ulong values, to colors. A draw found in this map
            // is treated as selected below.
            var objectsToColor = ce.DrawingInfo.GetObjectsColoringForDraw(view.Id, new HashSet<ulong>() { }, visible);

            // Draw each stored mesh
            for (int i = 0; i < ce.Draws.Count; i++)
            {
                var draw = ce.Draws[i];
                try
                {
                    float[] currentVertexData = draw.VertexData;
                    int vertexCount = draw.VertexCount;

                    if (currentVertexData == null || vertexCount <= 0)
                    {
                        continue;
                    }

                    bool hasNormals = draw.Layout == VertexLayout.PositionNormalColor;
                    // The stride is 7 floats with normals and 4 without. In both layouts the
                    // packed color is the last float of each vertex.
                    int stride = hasNormals ? GLBFloatsPerVertex : PositionFloats + ColorFloats;
                    int colorOffset = stride - 1;

                    bool selected = objectsToColor.TryGetValue((ulong)i, out Color objectColor);
                    if (!selected)
                    {
                        // dominant color approach
                        objectColor = LoaderUtils.PickColorForBackground(draw.ThemeColors);
                    }

                    Color currentColor = drawContextColor;
                    // In the override branches, selected draws keep their own color instead of the
                    // context override, so a selection stays visible while overrides are active.
                    if (hasValidOverrideColor && selected)
                    {
                        currentColor = objectColor;
                    }

                    // bake the chosen color into each vertex buffer
                    float vertexColor = LoaderUtils.PackColorAsFloat(objectColor);
                    if (draw.LastPackedColor != vertexColor)
                    {
                        for (int j = 0; j < vertexCount; j++)
                        {
                            int colorIndex = j * stride + colorOffset;
                            // Stops if the buffer holds fewer vertices than VertexCount implies.
                            if (colorIndex >= currentVertexData.Length) break;
                            currentVertexData[colorIndex] = vertexColor;
                        }
                        draw.StrippedVertexData_PositionColored = null;
                        draw.LastPackedColor = vertexColor;
                    }

                    // Pick the vertex format:
                    // - Override color: positions (+normals when shaded), colored through the effect
                    // - Shaded without override: full vertex data with a white material
                    // - Otherwise: positions and per-vertex colors
                    EffectInstance effectInstance;
                    VertexFormat vertexFormat;
                    if (hasValidOverrideColor)
                    {
                        if (shadedDisplayStyle)
                        {
                            if (hasNormals)
                            {
                                if (draw.StrippedVertexData_PositionNormal == null)
                                {
                                    // Stripped arrays are kept on the draw and reused on later
                                    // frames, so stripping happens only once per draw.
                                    draw.StrippedVertexData_PositionNormal = StripVertexComponents(currentVertexData, vertexCount, includeNormals: true, includeColor: false);
                                }
                                currentVertexData = draw.StrippedVertexData_PositionNormal;
                                vertexFormat = new VertexFormat(VertexFormatBits.PositionNormal);
                                effectInstance = new EffectInstance(VertexFormatBits.PositionNormal);
                                effectInstance.SetAmbientColor(currentColor);
                                effectInstance.SetDiffuseColor(currentColor);
                            }
                            else
                            {
                                if (draw.StrippedVertexData_Position == null)
                                {
                                    draw.StrippedVertexData_Position = StripVertexComponents(currentVertexData, vertexCount, includeColor: false);
                                }
                                currentVertexData = draw.StrippedVertexData_Position;
                                vertexFormat = new VertexFormat(VertexFormatBits.Position);
                                effectInstance = new EffectInstance(VertexFormatBits.Position);
                                effectInstance.SetColor(currentColor);
                                effectInstance.SetDiffuseColor(currentColor);
                            }
                        }
                        else
                        {
                            if (draw.StrippedVertexData_Position == null)
                            {
                                // The 7-float and 4-float sources need different overloads because
                                // each assumes its own source stride.
                                draw.StrippedVertexData_Position = hasNormals
                                    ? StripVertexComponents(currentVertexData, vertexCount, includeNormals: false, includeColor: false)
                                    : StripVertexComponents(currentVertexData, vertexCount, includeColor: false);
                            }
                            currentVertexData = draw.StrippedVertexData_Position;

                            vertexFormat = new VertexFormat(VertexFormatBits.Position);
                            effectInstance = new EffectInstance(VertexFormatBits.Position);
                            effectInstance.SetColor(currentColor);
                        }
                    }
                    else if (shadedDisplayStyle)
                    {
                        // Lit without an override, the buffer is passed whole with a white
                        // material, so the baked vertex colors determine the final shading.
                        VertexFormatBits vertexFormatBits = hasNormals ? VertexFormatBits.PositionNormalColored : VertexFormatBits.PositionColored;
                        vertexFormat = new VertexFormat(vertexFormatBits);
                        effectInstance = new EffectInstance(vertexFormatBits);
                        effectInstance.SetAmbientColor(new Color(255, 255, 255));
                        effectInstance.SetDiffuseColor(new Color(255, 255, 255));
                        effectInstance.SetSpecularColor(new Color(0, 0, 0));
                    }
                    else
                    {
                        if (draw.StrippedVertexData_PositionColored == null)
                        {
                            draw.StrippedVertexData_PositionColored = hasNormals
                                ? StripVertexComponents(currentVertexData, vertexCount, includeNormals: false, includeColor: true)
                                : StripVertexComponents(currentVertexData, vertexCount, includeColor: true);
                        }
                        currentVertexData = draw.StrippedVertexData_PositionColored;

                        vertexFormat = new VertexFormat(VertexFormatBits.PositionColored);
                        effectInstance = new EffectInstance(VertexFormatBits.PositionColored);
                    }

                    // The buffer is sized and filled in floats, matching the length of whichever
                    // array was selected above.
                    int mapSize = currentVertexData.Length;
                    VertexBuffer buffer = new VertexBuffer(mapSize);
                    buffer.Map(mapSize);
                    Marshal.Copy(currentVertexData, 0, buffer.GetMappedHandle(), mapSize);
                    buffer.Unmap();

                    // Apply transparency to effect instance
                    if (drawContextTransparency > 0)
                    {
                        effectInstance.SetTransparency(drawContextTransparency);
                    }

                    // Primitive count is derived from vertices: a line list uses pairs and
                    // anything else uses triples. For example, 9 triangle vertices give 3
                    // primitives.
                    int primitiveCount = (draw.PrimType == PrimitiveType.LineList)
                        ? (vertexCount / 2)
                        : (vertexCount / 3);

                    // No index buffer is passed, so vertices are consumed in order from the start
                    // of the buffer.
                    DrawContext.FlushBuffer(buffer,
                        vertexCount,
                        null,
                        0,
                        vertexFormat,
                        effectInstance,
                        draw.PrimType,
                        0,
                        primitiveCount);
                }
                catch
                {
                }
            }
        }

        public Outline GetOutline(Document doc, View view, ExternalDataType data)
        {
            // Every failure path returns an invalid outline rather than null.
            if (data == null || string.IsNullOrEmpty(data.DataSource)) return LoaderUtils.CreateInvalidOutline();
            if (!EnsureCached(doc, data)) return LoaderUtils.CreateInvalidOutline();
            return _cache[data.DataSource].Outline ?? LoaderUtils.CreateInvalidOutline();
        }

        private bool EnsureCached(Document doc, ExternalDataType data)
        {
            string key = data.DataSource;
            // A blank source is logged and rejected before the lock is taken.
            if (!ValidateDataSource(key))
            {
                return false;
            }

            lock (_cacheLock)
            {
                try
                {
                    if (_cache.TryGetValue(key, out CacheEntry ce))
                    {
                        // Network sources are not file-backed, so file-stat change detection doesn't
                        // apply. Instead, rebuild when the document's geo scale differs from the one
                        // the cached vertices were baked at.
                        if (LoaderUtils.IsNetworkUrl(key))
                        {
                            // The geo scale the vertices were built with is stored in the entry. A
                            // difference above 1e-9 forces a full reload.
                            double currentScale = LoaderUtils.GetGeoScale(data);
                            if (System.Math.Abs(ce.GeoScale - currentScale) > 1e-9)
                            {
                                FormaModelSpaceCacheHelper.Clear(doc, key, true);
                                _cache.Remove(key);
                                return BuildCache(doc, data);
                            }

                            // A failed network entry is reused as it is, so the load is not
                            // retried until the scale changes or the data is removed or reloaded.
                            return !ce.LoadError;
                        }

                        // Local entries are checked against the file's current state. A rebuild
                        // triggered by that check happens inside the same lock.
                        if (!ValidateLocalFileCache(ce, doc, data))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // A cache miss builds the entry. BuildCache stores failed results too, so
                        // later calls take the hit path.
                        if (!BuildCache(doc, data))
                        {
                            return false;
                        }
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    Application.PostInHouseDbgWarn($"{nameof(FormaDataExternalDataTypeServer)}: Error ensuring cache for {key}: {ex.Message}");
                    return false;
                }
            }
        }

        private bool ValidateDataSource(string dataSource)
        {
            if (string.IsNullOrWhiteSpace(dataSource))
            {
                Application.PostInHouseDbgWarn($"{nameof(FormaDataExternalDataTypeServer)}: Data source is null or empty");
                return false;
            }

            return true;
        }

        private bool ValidateLocalFileCache(CacheEntry ce, Document doc, ExternalDataType data)
        {
            if (ce == null) return false;

            string key = data.DataSource;

            FileInfo fi = new FileInfo(key);
            // The file time and length recorded in the entry act as its version. A deleted file,
            // or a change to either value, forces a rebuild.
            if (!fi.Exists
                || fi.LastWriteTimeUtc != ce.LastWriteTimeUtc
                || fi.Length != ce.FileSize)
            {
                FormaModelSpaceCacheHelper.Clear(doc, key);
                _cache.Remove(key);
                return BuildCache(doc, data);
            }

            // An unchanged file whose load failed reports false again without retrying the load.
            return !ce.LoadError;
        }

        private static Transform GetProjectPositionTransform(Document doc)
        {
            // The transform needed to adjust the model coordinate system to the host document coordinate system.
            ProjectPosition projectPosition = doc.ActiveProjectLocation.GetProjectPosition(XYZ.Zero);

            // The translation runs first and the rotation second. Example: with Angle 0 and
            // EastWest 100, the point (100,0,0) maps to the origin.
            Transform trf = Transform.CreateRotation(
                XYZ.BasisZ, -projectPosition.Angle
            ).Multiply(
                Transform.CreateTranslation(
                    new XYZ(
                        -projectPosition.EastWest, -projectPosition.NorthSouth, -projectPosition.Elevation
                    )
                )
            );
            return trf;
        }

        private void SelectDataLoader(Document doc, ExternalDataType data)
        {
            EnsureLoadersRegistered();
            // The first loader whose CanHandle accepts the data wins. HashSet enumeration order is
            // unspecified, so with overlapping loaders the choice is not defined.
            _currentLoader = _loaders.FirstOrDefault(loader => loader.CanHandle(data));
        }

        private bool BuildCache(Document doc, ExternalDataType data)
        {
            string key = data.DataSource;
            if (!ValidateDataSource(key))
            {
                return false;
            }

            try
            {
                SelectDataLoader(doc, data);

                // When no loader accepts the data, no entry is stored, so the next EnsureCached
                // call attempts the load again.
                if (_currentLoader == null)
                {
                    FormaModelSpaceCacheHelper.Clear(doc, key);
                    return false;
                }

                CacheEntry ce = _currentLoader.Load(doc, data);

                // The new entry replaces any existing one even when its LoadError is set, and
                // GetStatus then reports it as not available.
                _cache[key] = ce;
                if (ce.LoadError)
                {
                    FormaModelSpaceCacheHelper.Clear(doc, key);
                }
                return !ce.LoadError;
            }
            catch (Exception ex)
            {
                Application.PostInHouseDbgWarn($"{nameof(FormaDataExternalDataTypeServer)}: Failed to load {key}: {ex.Message}");
                FormaModelSpaceCacheHelper.Clear(doc, key);

                // A thrown load leaves a failed entry in the cache keyed by the source, so
                // subsequent calls see the error instead of reloading.
                CacheEntry ce = new CacheEntry { DataSource = key, LoadError = true };
                _cache[key] = ce;
                return false;
            }
        }
    }
}
