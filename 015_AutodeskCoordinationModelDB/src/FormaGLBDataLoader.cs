using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text.Json;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.FCC.FormaAnalysis;
using Autodesk.Revit.FCC.FormaConnected;
using Autodesk.Revit.FCC.FormaData;
using Autodesk.Revit.FCC.SketchSelection;
using Autodesk.Revit.DB.SharpGLTFWrapper;
using Autodesk.Revit.DB.Visual;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Data loader for forma GLB representation format.
    /// </summary>
    internal class FormaGLBDataLoader : IFormaDataLoader
    {
        // ========== Constants ==========
        private const int DefaultFloatsPerVertex = 7;

        // ========== IFormaDataLoader Implementation ==========

        public bool CanHandle(ExternalDataType data)
        {
            // Check if this is a GLB-based data source through utility API
            string scenarioModelType = data?.GetProperty("ScenarioModelType");
            // Only Terrain and Proposal scenario model types are handled here.
            SupportedDataType type = ScenarioModelTypes.ToScenarioModelType(scenarioModelType);
            return type == SupportedDataType.Terrain || type == SupportedDataType.Proposal;
        }

        /// <summary>
        /// Computed once from the Revit unit API, about 3.2808 feet per metre.
        /// </summary>
        private static readonly double s_metersToFeet = UnitUtils.ConvertToInternalUnits(1.0, UnitTypeId.Meters);

        /// <summary>
        /// Gets mesh data from GLB raw data for terrain clamping, applying tile transforms.
        /// </summary>
        /// <param name="doc">Revit document context</param>
        /// <param name="tiledRepresentation">Tiled representation containing tile information</param>
        /// <param name="geoScale">Optional geo scale (XY). If zero or negative, uses meters-to-feet conversion.</param>
        /// <param name="geoScaleZ">Optional geo scale (Z). If zero or negative, uses meters-to-feet conversion.</param>
        /// <returns>List of MeshData with all transforms applied, or null if no meshes found</returns>
        internal static List<MeshData> GetMeshDataForClamping(
            Document doc,
            ScenarioRepresentation tiledRepresentation,
            double geoScale,
            double geoScaleZ)
        {
            if (tiledRepresentation == null || doc == null)
                return null;

            var meshDataList = new List<MeshData>();
            // This local entry only receives error flags from GetMeshesByGLBRawData and is never
            // returned. totalRawDataSize is only accumulated.
            var ce = new CacheEntry();

            // A null tile list gives an empty list, not null, while a null document or
            // representation gives null.
            if (tiledRepresentation.Tiles == null || tiledRepresentation.Tiles.Count == 0)
                return meshDataList;

            long totalRawDataSize = 0;
            foreach (var ti in tiledRepresentation.Tiles)
            {
                if (!string.IsNullOrEmpty(ti.Location))
                {
                    try
                    {
                        var rawData = GetGLBRawDataByLink(doc, ti.Location);
                        if (rawData == null)
                            continue;

                        totalRawDataSize += rawData.Length;
                        var tileMeshDataList = GetMeshesByGLBRawData(doc, rawData, ref ce);
                        if (tileMeshDataList == null || tileMeshDataList.Count == 0)
                            continue;

                        // Apply transform to all meshes in this tile
                        double x = tiledRepresentation.GridDimensions.X * (ti.GridIndexX + 0.5) + tiledRepresentation.GridOffset.X;
                        double y = tiledRepresentation.GridDimensions.Y * (0.5 + ti.GridIndexY) + tiledRepresentation.GridOffset.Y;
                        double z = ti.ElevationOffset + tiledRepresentation.GridOffset.Z;
                        Transform transform = Transform.CreateTranslation(new XYZ(x, y, z));
                        foreach (var md in tileMeshDataList)
                        {
                            for (int i = 0; i < md.Points.Count; i++)
                            {
                                md.Points[i] = transform.OfPoint(md.Points[i]);
                            }
                            meshDataList.Add(md);
                        }
                    }
                    catch (Exception)
                    {
                        // Skip tiles that fail to load
                    }
                }
            }

            // Apply unit conversion (GLB data is in metres)
            double scaleXY = geoScale > 0 ? geoScale : UnitUtils.ConvertToInternalUnits(1.0, UnitTypeId.Meters);
            double scaleZ = geoScaleZ > 0 ? geoScaleZ : UnitUtils.ConvertToInternalUnits(1.0, UnitTypeId.Meters);
            foreach (var md in meshDataList)
            {
                for (int i = 0; i < md.Points.Count; i++)
                {
                    var p = md.Points[i];
                    md.Points[i] = new XYZ(p.X * scaleXY, p.Y * scaleXY, p.Z * scaleZ);
                }
            }

            return meshDataList;
        }

        /// <summary>
        /// Extracts the GLB content bytes of the given link from the cached representation.
        /// Makes sure the representation is cached before calling.
        /// </summary>
        /// <param name="doc">Document where the access cache depends on</param>
        /// <param name="glbUrl">Download link of the GLB content</param>
        /// <returns>The array of bytes for GLB content</returns>
        private static byte[] GetGLBRawDataByLink(Document doc, string glbUrl)
        {
            if (doc == null)
                return null;

            // Returns null when the application or the connected service is unavailable, so every
            // caller treats null as content that could not be fetched.
            var service = doc.Application?.GetInternalExtendedApiService<IFormaConnectedUIProvider>() as IFormaConnectedUIProvider;
            if (service == null)
                return null;

            // Only already cached content is read here. Nothing here downloads it.
            var content = service.GetCachedRepresentationContent(doc, glbUrl);
            return content?.Bytes;
        }

        private static List<MeshData> GetMeshesByGLBRawData(Document doc, byte[] glbRawData, ref CacheEntry ce)
        {
            // Parse GLB and extract meshes
            Reader reader = new ();
            // The debug flag is passed to ParseGLB and switches its repair attempt for malformed
            // files.
            var isDebugModeSet = Application.IsDebugModeSet("EnableTryFixGLBFile");
            if (!reader.ParseGLB(glbRawData, isDebugModeSet))
            {
                // A parse failure marks the shared cache entry as failed and clears the viewer
                // data under ce.DataSource. In a multi-tile load, one bad tile can therefore flag
                // the whole entry even though the other tiles are still collected.
                ce.LoadError = true;
                ce.Outline = LoaderUtils.CreateInvalidOutline();
                FormaModelSpaceCacheHelper.Clear(doc, ce.DataSource, writeCache: false);
                return null;
            }
            // The meshes returned here are in GLB units. Unit conversion happens later in
            // ProcessMeshes.
            return reader.GetMeshes(true);
        }

        /// <summary>
        /// Determines the representation type based on the representation name.
        /// </summary>
        /// <param name="representationName">The name of the representation</param>
        /// <returns>The determined representation type</returns>
        private RepresentationType GetRepresentationType(string representationName)
        {
            RepresentationType result = RepresentationType.Terrain;

            // Names containing "tile" or "terrain", in any case, map to Terrain, and every other
            // name maps to Proposal. A null name throws.
            string nameLower = representationName.ToLower();
            if (!nameLower.Contains("tile") && !nameLower.Contains("terrain"))
            {
                result = RepresentationType.Proposal;
            }
            return result;
        }

        /// <summary>
        /// Saves representation geometry to RepresentationCacheManager for Analysis feature.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="data">The external data.</param>
        /// <param name="drawsByType">Draw data grouped by representation type.</param>
        private void SaveDataForAnalysis(
            Document doc,
            ExternalDataType data,
            Dictionary<RepresentationType, List<MeshDraw>> drawsByType)
        {
            IFormaAnalysisScenarioGeometryCollector scenarioGeometryCollector =
                doc.Application.GetInternalExtendedApiService<IFormaAnalysisScenarioGeometryCollector>();
            if (scenarioGeometryCollector != null)
            {
                foreach (var kvp in drawsByType)
                {
                    RepresentationType repType = kvp.Key;
                    List<MeshDraw> draws = kvp.Value;

                    // Types with no draws are not sent, so the analysis cache keeps whatever it
                    // held for that type.
                    if (draws != null && draws.Count > 0)
                    {
                        // Convert MeshDraw VertexData to List<float[]>
                        var vertexDataArrays = draws.Select(d => d.VertexData).ToList();
                        // The representation is keyed by the data Id string, so each type replaces
                        // its own entry for this data.
                        scenarioGeometryCollector.CacheRepresentation(
                            doc,
                            data.Id.ToString(),
                            repType,
                            vertexDataArrays);
                    }
                }
            }
        }

        /// <summary>
        /// Loads a single GLB file from URL.
        /// </summary>
        internal CacheEntry LoadFromUrl(Document doc, ExternalDataType data)
        {
            string dataSource = data.DataSource;
            var ce = new CacheEntry
            {
                DataSource = dataSource
            };

            try
            {
                byte[] rawData = GetGLBRawDataByLink(doc, dataSource);
                // Missing content is not flagged as LoadError. The entry comes back with no draws
                // and its default outline.
                if (rawData == null)
                {
                    FormaModelSpaceCacheHelper.Clear(doc, dataSource, writeCache: false); // clear the stale manager so viewer stops rendering
                    return ce;
                }

                ce.FileSize = rawData.Length;
                // URL content has no file time, so the load time is stored instead.
                ce.LastWriteTimeUtc = DateTime.UtcNow; // URLs don't have file timestamps

                var meshList = GetMeshesByGLBRawData(doc, rawData, ref ce);
                // GetMeshesByGLBRawData has already set the error flag and outline on ce before
                // returning null.
                if( meshList == null )
                {
                    return ce;
                }
                // Apply geo scaling before processing the mesh
                double geoScale = LoaderUtils.GetGeoScale(data);
                double geoScaleZ = LoaderUtils.GetGeoScaleZ(data);
                RepresentationType representationType = GetRepresentationType(data.GetProperty("ScenarioModelType"));
                var dicMesh = new Dictionary<RepresentationType, List<MeshData>>
                {
                    { representationType, meshList }
                };
                var drawsByType = ProcessMeshes(doc, dicMesh, ref ce, geoScale, geoScaleZ);
                // GeoScale is stored only on success. geoScaleZ is used for the draws but is not
                // kept on the entry.
                ce.GeoScale = geoScale; // Store geoScale in cache entry
                ce.LoadError = false;

                // Save data to RepresentationCacheManager for Analysis feature
                SaveDataForAnalysis(doc, data, drawsByType);
                return ce;
            }
            catch (Exception)
            {
                ce.LoadError = true;
                ce.Draws.Clear();
                ce.Outline = LoaderUtils.CreateInvalidOutline();
                FormaModelSpaceCacheHelper.Clear(doc, dataSource, writeCache: false); // clear the stale manager so viewer stops rendering
                return ce;
            }
        }

        /// <summary>
        /// Loads GLB data from a tiled representation with chunked asset format.
        /// </summary>
        /// <param name="doc">The document for caching access.</param>
        /// <param name="data">The external data.</param>
        /// <param name="tiledRepresentation">The tiled representation containing chunk info.</param>
        /// <returns>A populated CacheEntry with MeshDraw list, or empty on failure.</returns>
        internal CacheEntry LoadFromTiledRepresentation(Document doc, ExternalDataType data, ScenarioRepresentation tiledRepresentation)
        {
            var ce = new CacheEntry()
            {
                DataSource = data.DataSource,
            };

            // These guard clauses do not clear viewer data, unlike the exception path below.
            if (tiledRepresentation == null || tiledRepresentation.Tiles == null || tiledRepresentation.Tiles.Count == 0)
            {
                ce.LoadError = true;
                ce.Outline = LoaderUtils.CreateInvalidOutline();
                return ce;
            }

            // Aggregate meshes from tiles
            var meshDataList = CreateMeshesByTiledRepresentations(doc, tiledRepresentation, ref ce);
            if (meshDataList.Count == 0)
            {
                ce.LoadError = true;
                ce.Outline = LoaderUtils.CreateInvalidOutline();
                return ce;
            }

            // Process and create draw calls
            try
            {
                double geoScale = LoaderUtils.GetGeoScale(data); // from utility properties
                double geoScaleZ = LoaderUtils.GetGeoScaleZ(data);
                RepresentationType representationType = GetRepresentationType(data.GetProperty("ScenarioModelType"));
                var dicMesh = new Dictionary<RepresentationType, List<MeshData>>();
                dicMesh[representationType] = meshDataList;
                var drawsByType = ProcessMeshes(doc, dicMesh, ref ce, geoScale, geoScaleZ);
                ce.GeoScale = geoScale; // Store geoScale in cache entry
                ce.LastWriteTimeUtc = DateTime.UtcNow;
                ce.LoadError = false;

                // Save data to RepresentationCacheManager for Analysis feature
                SaveDataForAnalysis(doc, data, drawsByType);
                return ce;
            }
            catch (Exception)
            {
                ce.LoadError = true;
                ce.Draws.Clear();
                ce.Outline = LoaderUtils.CreateInvalidOutline();
                FormaModelSpaceCacheHelper.Clear(doc, data.DataSource, writeCache: false); // clear the stale manager so viewer stops rendering
                return ce;
            }
        }

        /// <summary>
        /// Build Revit MeshData from the tiled GLB chunks with tile elevation transforms.
        /// </summary>
        /// <param name="doc">Document for revit cache access</param>
        /// <param name="tiledRepresentation">Tiled representation containing tile information</param>
        /// <param name="ce">Cache entry receiving the aggregated meshes.</param>
        /// <returns>The list of mesh data</returns>
        internal List<MeshData> CreateMeshesByTiledRepresentations(Document doc, ScenarioRepresentation tiledRepresentation, ref CacheEntry ce)
        {
            var meshDataList = new List<MeshData>();
            if (tiledRepresentation == null || tiledRepresentation.Tiles == null || tiledRepresentation.Tiles.Count == 0)
                return meshDataList;

            // Parse each tile's GLB and collect meshes
            foreach (var ti in tiledRepresentation.Tiles)
            {
                if (!string.IsNullOrEmpty(ti.Location))
                {
                    try
                    {
                        var rawData = GetGLBRawDataByLink(doc, ti.Location);
                        if (rawData == null)
                        {
                            Application.PostInHouseDbgInfo("Failed to get representation content.", "Sam Rivera", "01/18/2026");
                            continue;
                        }

                        var tileMeshDataList = GetMeshesByGLBRawData(doc, rawData, ref ce);
                        if (tileMeshDataList == null || tileMeshDataList.Count == 0)
                            continue;

                        // Size counts only tiles that produced meshes, so a failed or empty tile
                        // adds nothing.
                        ce.FileSize += rawData.Length;

                        // Apply transform to all meshes in this tile
                        double x = tiledRepresentation.GridDimensions.X * (ti.GridIndexX + 0.5) + tiledRepresentation.GridOffset.X;
                        double y = tiledRepresentation.GridDimensions.Y * (0.5 + ti.GridIndexY) + tiledRepresentation.GridOffset.Y;
                        double z = ti.ElevationOffset + tiledRepresentation.GridOffset.Z;
                        Transform transform = Transform.CreateTranslation(new XYZ(x, y, z));
                        foreach (var md in tileMeshDataList)
                        {
                            for (int i = 0; i < md.Points.Count; i++)
                            {
                                md.Points[i] = transform.OfPoint(md.Points[i]);
                            }
                            meshDataList.Add(md);
                        }
                    }
                    catch (Exception)
                    {
                        // Skip tiles that fail to load
                    }
                }
            }

            return meshDataList;
        }

        /// <summary>
        /// Loads GLB data from multiple representations (tiled and non-tiled).
        /// </summary>
        internal CacheEntry LoadFromRepresentations(Document doc, ExternalDataType data, IList<ScenarioRepresentation> representations)
        {
            var ce = new CacheEntry()
            {
                DataSource = data.DataSource,
            };

            if (representations == null || representations.Count == 0)
            {
                ce.LoadError = true;
                ce.Outline = LoaderUtils.CreateInvalidOutline();
                FormaModelSpaceCacheHelper.Clear(doc, data.DataSource, writeCache: false); // clear the stale manager so viewer stops rendering
                return ce;
            }

            // Aggregate meshes from all representations, grouped by type
            var meshesByType = new Dictionary<RepresentationType, List<MeshData>>();

            try
            {
                foreach (var rep in representations)
                {
                    List<MeshData> repMeshDataList = null;

                    // The type comes from each representation's name here, while the single-source
                    // loaders use the ScenarioModelType property instead.
                    RepresentationType representationType = GetRepresentationType(rep.Name);

                    // Tiles take precedence over Location. A representation with both uses only
                    // its tiles.
                    if (rep.Tiles != null && rep.Tiles.Count > 0)
                    {
                        // Use the tiled loader to create meshes
                        repMeshDataList = CreateMeshesByTiledRepresentations(doc, rep, ref ce);
                    }
                    else if (!string.IsNullOrEmpty(rep.Location))
                    {
                        var rawData = GetGLBRawDataByLink(doc, rep.Location);
                        // An unavailable representation is skipped so the others still load.
                        if (rawData == null)
                            continue;

                        repMeshDataList = GetMeshesByGLBRawData(doc, rawData, ref ce);
                        if (repMeshDataList != null && repMeshDataList.Count > 0)
                        {
                            ce.FileSize += rawData.Length;
                        }
                    }

                    if (repMeshDataList != null && repMeshDataList.Count > 0)
                    {
                        // Representations of the same type are merged into one list, so their
                        // draws are cached together.
                        if (!meshesByType.ContainsKey(representationType))
                            meshesByType[representationType] = new List<MeshData>();
                        meshesByType[representationType].AddRange(repMeshDataList);
                    }
                }

                //  Process meshes with proper layer management
                double geoScale = LoaderUtils.GetGeoScale(data);
                double geoScaleZ = LoaderUtils.GetGeoScaleZ(data);
                // Any exception in one representation aborts the whole batch through the catch
                // below, which clears all draws.
                var drawsByType = ProcessMeshes(doc, meshesByType, ref ce, geoScale, geoScaleZ);
                ce.GeoScale = geoScale; // Store geoScale in cache entry
                ce.LastWriteTimeUtc = DateTime.UtcNow;
                ce.LoadError = false;

                // Save data to RepresentationCacheManager for Analysis feature
                SaveDataForAnalysis(doc, data, drawsByType);
            }
            catch
            {
                ce.LoadError = true;
                ce.Draws.Clear();
                ce.Outline = LoaderUtils.CreateInvalidOutline();
                FormaModelSpaceCacheHelper.Clear(doc, data.DataSource, writeCache: false); // clear the stale manager so viewer stops rendering
            }

            return ce;
        }

        /// <summary>
        /// Loads a single GLB file from disk.
        /// </summary>
        internal CacheEntry LoadFromFile(Document doc, string filePath)
        {
            var ce = new CacheEntry
            {
                DataSource = filePath
            };

            try
            {
                var fi = new FileInfo(filePath);
                // A missing file sets LoadError but leaves Outline at its default, unlike a parse
                // failure.
                if (!fi.Exists)
                {
                    ce.LoadError = true;
                    FormaModelSpaceCacheHelper.Clear(doc, filePath, writeCache: false); // clear the stale manager so viewer stops rendering
                    return ce;
                }

                ce.FileSize = fi.Length;
                // The file's own timestamp is kept here, unlike URL loads, which use the load
                // time.
                ce.LastWriteTimeUtc = fi.LastWriteTimeUtc;

                Reader reader = new();
                var isDebugModeSet = Application.IsDebugModeSet("EnableTryFixGLBFile");
                if (!reader.ParseGLB(filePath, isDebugModeSet))
                {
                    ce.LoadError = true;
                    ce.Outline = LoaderUtils.CreateInvalidOutline();
                    return ce;
                }

                var meshDataList = reader.GetMeshes(true);
                var dicMesh = new Dictionary<RepresentationType, List<MeshData>>
                {
                    { RepresentationType.Terrain, meshDataList }
                };
                // ProcessMeshes is called with no geo scale, so local files always use the
                // metres-to-feet conversion. The draws are not cached for analysis.
                ProcessMeshes(doc, dicMesh, ref ce);

                ce.LoadError = false;
                return ce;
            }
            catch (Exception)
            {
                ce.LoadError = true;
                ce.Draws.Clear();
                ce.Outline = LoaderUtils.CreateInvalidOutline();
                return ce;
            }
        }

        /// <summary>
        /// Processes meshes organized by representation type.
        /// </summary>
        /// <param name="data">Optional ExternalDataType. Its DataSource is used as key when the cache entry has none.</param>
        private Dictionary<RepresentationType, List<MeshDraw>> ProcessMeshes(Document doc, Dictionary<RepresentationType,
            List<MeshData>> meshesByType, ref CacheEntry ce,
            double geoScale = 0.0, double geoScaleZ = 0.0,
            ExternalDataType data = null)
        {
            // Derive the provider key from the cache entry's DataSource (stable across transform-only reloads)
            // or fall back to the data's DataSource when the cache entry has none.
            string providerKey = !string.IsNullOrEmpty(ce?.DataSource) ? ce.DataSource : data?.DataSource;
            var drawsByType = new Dictionary<RepresentationType, List<MeshDraw>>();
            var transformedMeshes = new List<MeshData>();

            // With no meshes, an empty snapshot is written under the key so the viewer drops
            // geometry from an earlier load, and ce.Draws is left untouched.
            if (meshesByType == null || meshesByType.Count == 0)
            {
                ce.Outline = LoaderUtils.CreateInvalidOutline();
                // Clear the manager so the viewer stops rendering stale geometry.
                FormaModelSpaceCacheHelper.WriteSnapshot(doc, providerKey, FormaModelSpaceSnapshot.Empty);
                return drawsByType;
            }

            // Draws are rebuilt from scratch, so reprocessing a cache entry replaces its draws and
            // does not append to them.
            ce.Draws.Clear();

            // Calculate bounding box from all mesh data
            double minX = double.PositiveInfinity;
            double minY = double.PositiveInfinity;
            double minZ = double.PositiveInfinity;
            double maxX = double.NegativeInfinity;
            double maxY = double.NegativeInfinity;
            double maxZ = double.NegativeInfinity;

            double scaleFactorXY = geoScale > 0.0 ? geoScale : s_metersToFeet;
            double scaleFactorZ = geoScaleZ > 0.0 ? geoScaleZ : s_metersToFeet;
            Autodesk.Revit.DB.Transform providerTransform = Autodesk.Revit.DB.Transform.Identity;
            Autodesk.Revit.DB.Transform cachedProviderTransform;
            // The snapshot copies are moved by the cached provider transform, while the draw
            // buffers and Outline stay in unit-converted loader space. A transform-only change can
            // therefore reuse the same key.
            if (FormaModelSpaceCacheHelper.TryGetTransform(doc, providerKey, out cachedProviderTransform))
            {
                providerTransform = cachedProviderTransform;
            }

            foreach (var kvp in meshesByType)
            {
                RepresentationType repType = kvp.Key;
                List<MeshData> meshDataList = kvp.Value;

                if (meshDataList == null || meshDataList.Count == 0)
                    continue;

                foreach (var mesh in meshDataList)
                {
                    if (mesh.Triangles == null || mesh.Triangles.Count == 0)
                        continue;

                    // Convert units from GLB (meters) to Revit internal units (feet)
                    ConvertUnits(mesh, scaleFactorXY, scaleFactorZ);

                    // Create vertex data for this mesh with the default color
                    Color defaultColor = LoaderUtils.DefaultObjectColor;
                    var vertexData = CreateVertexDataFromMesh(mesh,
                        defaultColor,
                        ref minX, ref minY, ref minZ,
                        ref maxX, ref maxY, ref maxZ);

                    if (vertexData != null && vertexData.Length > 0)
                    {
                        var draw = new MeshDraw
                        {
                            PrimType = Autodesk.Revit.DB.DirectContext3D.PrimitiveType.TriangleList,
                            VertexData = vertexData,
                            VertexCount = mesh.Triangles.Count,
                            Layout = VertexLayout.PositionNormalColor  // Initial: position + normal + default color
                        };
                        ce.Draws.Add(draw);

                        // Group by representation type for analysis caching
                        if (!drawsByType.ContainsKey(repType))
                        {
                            drawsByType[repType] = new List<MeshDraw>();
                        }
                        drawsByType[repType].Add(draw);

                        // TransformMeshData copies the mesh first, so providerTransform never
                        // reaches the points used for drawing.
                        transformedMeshes.Add(TransformMeshData(mesh, providerTransform));
                    }
                }
            }

            // Set bounding box
            ce.Outline = double.IsInfinity(minX) || double.IsInfinity(minY) || double.IsInfinity(minZ)
                ? LoaderUtils.CreateInvalidOutline()
                : new Outline(new XYZ(minX, minY, minZ), new XYZ(maxX, maxY, maxZ));

            // Publish the combined MeshData snapshot.
            // Keyed by DataSource (stable URL/path); falls back to the data's DataSource when the cache entry has none.
            FormaModelSpaceCacheHelper.WriteSnapshot(doc, providerKey, new FormaModelSpaceSnapshot(transformedMeshes, Array.Empty<Parcel>()));

            return drawsByType;
        }

        /// <summary>
        /// Converts mesh data from GLB units (meters) to Revit units (feet).
        /// </summary>
        private static void ConvertUnits(MeshData mesh, double scaleFactorXY, double scaleFactorZ)
        {
            for (int i = 0; i < mesh.Points.Count; i++)
            {
                var pt = mesh.Points[i];
                mesh.Points[i] = new XYZ(
                    pt.X * scaleFactorXY,
                    pt.Y * scaleFactorXY,
                    pt.Z * scaleFactorZ
                );
            }
        }

        /// <summary>
        /// Copies a MeshData to avoid transforming shared raw data.
        /// </summary>
        /// <param name="source">The source mesh data to copy.</param>
        /// <returns>A new MeshData with copied values.</returns>
        internal static MeshData CopyMeshData(MeshData source)
        {
            if (source == null)
                return null;

            return new MeshData
            {
                Points = source.Points != null
                    ? new List<XYZ>(source.Points)
                    : null,
                Normals = source.Normals != null
                    ? new List<XYZ>(source.Normals)
                    : null,
                Triangles = source.Triangles != null
                    ? new List<uint>(source.Triangles)
                    : null
            };
        }

        /// <summary>
        /// Creates a transformed copy of MeshData without modifying the original.
        /// </summary>
        /// <param name="mesh">The source mesh data.</param>
        /// <param name="trf">The transform to apply.</param>
        /// <returns>A new MeshData with transformed points.</returns>
        private static MeshData TransformMeshData(MeshData mesh, Transform trf)
        {
            var copied = CopyMeshData(mesh);
            for (int i = 0; i < copied.Points.Count; i++)
            {
                copied.Points[i] = trf.OfPoint(copied.Points[i]);
            }
            return copied;
        }

        /// <summary>
        /// Calculates the normal vector for a triangle face given three vertices.
        /// </summary>
        /// <param name="v0">First vertex position.</param>
        /// <param name="v1">Second vertex position.</param>
        /// <param name="v2">Third vertex position.</param>
        /// <returns>Normalized face normal vector.</returns>
        private static XYZ CalculateFaceNormal(XYZ v0, XYZ v1, XYZ v2)
        {
            XYZ edge1 = v1 - v0;
            XYZ edge2 = v2 - v0;
            XYZ cross = edge1.CrossProduct(edge2);
            
            if (!cross.IsZeroLength())
            {
                return cross.Normalize();
            }
            // A zero-length cross product means the triangle has collinear or coincident corners,
            // so +Z is returned instead of a normalized zero vector.
            return XYZ.BasisZ; // Fallback for degenerate triangles
        }

        /// <summary>
        /// Creates vertex data from a single mesh for direct rendering.
        /// Generates triangle list format (no indices) for direct rendering.
        /// </summary>
        /// <param name="mesh">The mesh data to process.</param>
        /// <param name="defaultColor">The solid color to apply to all vertices.</param>
        /// <param name="minX">Reference to bounding box min X.</param>
        /// <param name="minY">Reference to bounding box min Y.</param>
        /// <param name="minZ">Reference to bounding box min Z.</param>
        /// <param name="maxX">Reference to bounding box max X.</param>
        /// <param name="maxY">Reference to bounding box max Y.</param>
        /// <param name="maxZ">Reference to bounding box max Z.</param>
        /// <returns>Array of floats containing vertex data in triangle list format.</returns>
        private float[] CreateVertexDataFromMesh(MeshData mesh,
            Color defaultColor,
            ref double minX, ref double minY, ref double minZ,
            ref double maxX, ref double maxY, ref double maxZ)
        {
            if (mesh.Points == null || mesh.Triangles == null || mesh.Triangles.Count == 0)
                return null;

            // Calculate triangle count (each triangle has 3 vertices)
            int triangleCount = mesh.Triangles.Count;
            int triangleVertexCount = triangleCount; // Each index becomes a separate vertex
            // The buffer holds one unshared vertex per index, not per point. For example, 12
            // indices give 12 × 7 = 84 floats, laid out as X, Y, Z, NX, NY, NZ and one packed
            // color float.
            int totalFloats = triangleVertexCount * DefaultFloatsPerVertex;
            float[] vertexData = new float[totalFloats];

            // Pack color once (all vertices use same color)
            float colorFloat = LoaderUtils.PackColorAsFloat(defaultColor);

            // Per-vertex normals are used only when there is exactly one normal per point.
            // Otherwise every corner gets the face normal, which gives flat shading.
            bool hasNormals = mesh.Normals != null && mesh.Normals.Count == mesh.Points.Count;
            int vertexDataIdx = 0;

            // Process triangles: each triangle gets 3 separate vertices (no indexing)
            for (int i = 0; i < mesh.Triangles.Count; i += 3)
            {
                // Get triangle indices
                int t0 = (int)mesh.Triangles[i];
                // A trailing partial triangle, where the index count is not a multiple of 3,
                // reuses t0 for the missing corners instead of reading past the list.
                int t1 = (i + 1 < mesh.Triangles.Count) ? (int)mesh.Triangles[i + 1] : t0;
                int t2 = (i + 2 < mesh.Triangles.Count) ? (int)mesh.Triangles[i + 2] : t0;

                // Validate indices
                if (t0 >= mesh.Points.Count || t1 >= mesh.Points.Count || t2 >= mesh.Points.Count)
                {
                    // 21 is 3 vertices times DefaultFloatsPerVertex (7), so the buffer slots for a
                    // triangle with an out-of-range index keep their zero values and the next
                    // triangle still starts on a 21-float boundary.
                    vertexDataIdx += 21; // Skip 3 vertices (21 floats)
                    continue;
                }

                // Get positions (world space)
                XYZ pos0 = mesh.Points[t0];
                XYZ pos1 = mesh.Points[t1];
                XYZ pos2 = mesh.Points[t2];

                // Calculate/lookup normals for UNSHARED vertices
                XYZ normal0, normal1, normal2;
                if (hasNormals)
                {
                    // Use actual normals from mesh data
                    normal0 = mesh.Normals[t0];
                    normal1 = mesh.Normals[t1];
                    normal2 = mesh.Normals[t2];
                }
                else
                {
                    // Calculate face normal for all three vertices
                    XYZ faceNormal = CalculateFaceNormal(pos0, pos1, pos2);
                    normal0 = normal1 = normal2 = faceNormal;
                }

                // Pack vertex data for vertex 0 (position + normal + color)
                vertexData[vertexDataIdx++] = (float)pos0.X;
                vertexData[vertexDataIdx++] = (float)pos0.Y;
                vertexData[vertexDataIdx++] = (float)pos0.Z;
                vertexData[vertexDataIdx++] = (float)normal0.X;
                vertexData[vertexDataIdx++] = (float)normal0.Y;
                vertexData[vertexDataIdx++] = (float)normal0.Z;
                vertexData[vertexDataIdx++] = colorFloat;

                // Pack vertex data for vertex 1
                vertexData[vertexDataIdx++] = (float)pos1.X;
                vertexData[vertexDataIdx++] = (float)pos1.Y;
                vertexData[vertexDataIdx++] = (float)pos1.Z;
                vertexData[vertexDataIdx++] = (float)normal1.X;
                vertexData[vertexDataIdx++] = (float)normal1.Y;
                vertexData[vertexDataIdx++] = (float)normal1.Z;
                vertexData[vertexDataIdx++] = colorFloat;

                // Pack vertex data for vertex 2
                vertexData[vertexDataIdx++] = (float)pos2.X;
                vertexData[vertexDataIdx++] = (float)pos2.Y;
                vertexData[vertexDataIdx++] = (float)pos2.Z;
                vertexData[vertexDataIdx++] = (float)normal2.X;
                vertexData[vertexDataIdx++] = (float)normal2.Y;
                vertexData[vertexDataIdx++] = (float)normal2.Z;
                vertexData[vertexDataIdx++] = colorFloat;

                // Update bounding box for all three positions
                minX = Math.Min(minX, Math.Min(pos0.X, Math.Min(pos1.X, pos2.X)));
                minY = Math.Min(minY, Math.Min(pos0.Y, Math.Min(pos1.Y, pos2.Y)));
                minZ = Math.Min(minZ, Math.Min(pos0.Z, Math.Min(pos1.Z, pos2.Z)));
                maxX = Math.Max(maxX, Math.Max(pos0.X, Math.Max(pos1.X, pos2.X)));
                maxY = Math.Max(maxY, Math.Max(pos0.Y, Math.Max(pos1.Y, pos2.Y)));
                maxZ = Math.Max(maxZ, Math.Max(pos0.Z, Math.Max(pos1.Z, pos2.Z)));
            }

            return vertexData;
        }

        // ========== IFormaDataLoader Implementation ==========

        /// <summary>
        /// Main entry point for data loading: orchestrator that chooses single vs multi-representation path.
        /// </summary>
        public CacheEntry Load(Document doc, ExternalDataType data)
        {
            string dataSource = data.DataSource;

            // Pre-fetch both data sources to avoid nested API issues
            RepresentationContent rawGLbData = null;
            ScenarioRepresentation tiledRepresentation = null;
            try
            {
                string scenarioModelId = data.GetProperty("ScenarioModelId");
                var service = doc.Application?.GetInternalExtendedApiService<IFormaConnectedUIProvider>() as IFormaConnectedUIProvider;
                rawGLbData = service?.GetCachedRepresentationContent(doc, dataSource);
            }
            catch (Exception)
            {
                rawGLbData = null;
            }

            tiledRepresentation = null;
            try
            {
                string jsonContent = data.GetProperty("TiledRepresentation");
                if (!string.IsNullOrEmpty(jsonContent))
                {
                    // Bad JSON is treated the same as having no tiled representation, so the URL
                    // or file path is used instead.
                    tiledRepresentation = JsonSerializer.Deserialize<ScenarioRepresentation>(jsonContent);
                }
            }
            catch (Exception)
            {
                tiledRepresentation = null;
            }

            try
            {
                CacheEntry ce = null;
                // A tiled representation takes precedence over DataSource.
                if (tiledRepresentation != null)
                {
                    ce = LoadFromTiledRepresentation(doc, data, tiledRepresentation);
                }
                else
                {
                    // Whether the source is treated as a URL or a file path is decided only by
                    // IsNetworkUrl on DataSource.
                    ce = LoaderUtils.IsNetworkUrl(dataSource)
                        ? LoadFromUrl(doc, data)
                        : LoadFromFile(doc, dataSource);
                }
                
                return ce;
            }
            catch (Exception)
            {
                // Any exception that escapes the loaders returns an error entry with the default
                // outline.
                var ce = new CacheEntry
                {
                    DataSource = dataSource,
                    LoadError = true
                };
                return ce;
            }
        }
    }
}
